/*
 * Adds no members, so Calculate returns the truncated Base while the item is active.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class IncomeSimulationItem : SimulationItem
    {
    }
}
