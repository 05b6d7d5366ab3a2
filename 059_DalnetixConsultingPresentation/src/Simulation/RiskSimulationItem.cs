/*
 * Base for risk events keyed by StartYear. It starts inactive, and StartAtAge defaults to 55
 * unless a subclass constructor changes it.
 */
namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class RiskSimulationItem : SimulationItem
    {
        private int startYear;

        private int startAtAge = 55;

        public RiskSimulationItem()
        {
            IsActive = false;
        }

        public int StartYear
        {
            get => startYear;
            set
            {
                if (startYear == value)
                {
                    return;
                }

                startYear = value;
                this.RaisePropertyChanged(nameof(StartYear));
            }
        }

        public int StartAtAge
        {
            get
            {
                return startAtAge;
            }
            set
            {
                if (startAtAge != value)
                {
                    startAtAge = value;
                    this.RaisePropertyChanged("StartAtAge");
                    // Changed carries the ValueName "StartAge", so listeners that filter on names
                    // must match this string rather than the property name.
                    OnChanged(new SimulationItem.SimulationEventArgs("StartAge"));
                }
            }
        }
    }
}
