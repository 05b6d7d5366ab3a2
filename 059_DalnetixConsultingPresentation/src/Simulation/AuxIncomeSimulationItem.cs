/*
 * Adds no members; it is built exactly like its pension-suppressed income base under its own type.
 */
using Dalnetix.Consulting.Business;
using welvolor.dalnetix.Core.Values;


namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class AuxIncomeSimulationItem : PensionSuppressedIncomeSimulationItem
    {
        public AuxIncomeSimulationItem()
            : base()
        {
        }
    }
}
