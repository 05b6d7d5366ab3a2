/*
 * Produces the inherited Base amount for Years years starting at StartYear; dates outside that
 * window yield 0. January of StartYear gets a start marker showing the length, and January of the
 * first year after the window gets an end marker.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class InabilityRiskSimulationItem : RiskSimulationItem
    {
        private int years = 1;

        public InabilityRiskSimulationItem()
        {
            Years = 1;
        }

        public int Years
        {
            get
            {
                return years;
            }
            set
            {
                if (years != value)
                {
                    years = value;
                    OnChanged(new SimulationItem.SimulationEventArgs("Years"));
                    this.RaisePropertyChanged("Years");
                }
            }
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // StartYear 2028 with Years 2 pays in 2028 and 2029 and puts the end marker in January
            // 2030. Years of 0 or less leaves the window empty, so only the end-marker check can
            // match.
            if (date.Year >= StartYear && date.Year < StartYear + Years)
            {
                base.Calculate(date, out value, out markerItem);

                if (date.Year == StartYear && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Prac. neschopnost ({Years} let) - {SourceName}" };
                }
            }
            else
            {
                value = 0;
                markerItem = null;

                if (date.Year == StartYear + Years && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Konec prac. nesch. - {SourceName}" };
                }
            }
        }
    }
}
