/*
 * Models a recurring expense that runs for YearsOfSimulation years from StartYear. Each date in
 * that window yields the inherited Base amount, which defaults to 5000 here. January of the first
 * year carries a start marker, and January of the first year after the window carries an end
 * marker. Changing YearsOfSimulation fires both the property-change notification and Changed, so
 * listeners can recompute.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class ChildExpenseRiskSimulationItem : RiskSimulationItem
    {
        private int yearsOfSimulation = 5;

        public ChildExpenseRiskSimulationItem()
        {
            // Overrides the RiskSimulationItem default of 55 for StartAtAge. Calculate below gates
            // on StartYear only and does not read StartAtAge.
            Base = 5000;
            StartAtAge = 19;
        }

        public int YearsOfSimulation
        {
            get
            {
                return yearsOfSimulation;
            }
            set
            {
                if (yearsOfSimulation != value)
                {
                    yearsOfSimulation = value;
                    this.RaisePropertyChanged("YearsOfSimulation");
                    OnChanged(new SimulationEventArgs("YearsOfSimulation"));
                }
            }
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // The window is half-open: StartYear 2030 with 5 years pays 2030 through 2034, and the
            // end marker lands in January 2035. With 0 years no date falls inside, so January of
            // StartYear gets only the end marker.
            if (date.Year >= StartYear && date.Year < StartYear + YearsOfSimulation)
            {
                base.Calculate(date, out value, out markerItem);

                if (date.Year == StartYear && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Studium ({YearsOfSimulation} let) - {SourceName}" };
                }
            }
            else
            {
                value = 0;
                markerItem = null;

                if (date.Year == StartYear + YearsOfSimulation && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Konec studia - {SourceName}" };
                }
            }
        }
    }
}
