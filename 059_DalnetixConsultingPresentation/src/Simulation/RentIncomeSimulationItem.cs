/*
 * Income with no members of its own; it yields the truncated Base whenever the item is active.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class RentIncomeSimulationItem : IncomeSimulationItem
    {
    }
}
