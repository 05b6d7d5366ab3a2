/*
 * Pension-cut income that starts inactive, so it yields 0 until IsActive is set to true.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class MaternityIncomeSimulationItem : PensionSuppressedIncomeSimulationItem
    {
        public MaternityIncomeSimulationItem()
        {
            IsActive = false;
        }
    }
}
