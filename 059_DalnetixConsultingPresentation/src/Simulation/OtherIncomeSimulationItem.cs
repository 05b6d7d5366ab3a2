/*
 * Pension-cut income with no extra members; it yields the truncated Base before PensionYear.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class OtherIncomeSimulationItem : PensionSuppressedIncomeSimulationItem
    {
    }
}
