/*
 * Pays the whole Base, truncated to int, for each date from StartYear up to but excluding
 * PensionYear, and marks January of StartYear with a label that includes Degree. Degree affects
 * only that label. Changing Degree fires both Changed and the property-change notification, while
 * PensionYear fires only the property-change one.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class DisabilityRiskSimulationItem : RiskSimulationItem
    {
        private int degree = 1;

        private int pensionYear;

        public int PensionYear
        {
            get => pensionYear;
            set
            {
                if (pensionYear == value)
                {
                    return;
                }

                pensionYear = value;
                this.RaisePropertyChanged(nameof(PensionYear));
            }
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // PensionYear defaults to 0, so nothing is paid until it is set. StartYear 2030 with
            // PensionYear 2045 pays 2030 through 2044.
            if (date.Year >= StartYear && date.Year < PensionYear)
            {
                value = (int)Base;

                if (date.Year == StartYear && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Invalidita st. {Degree} - {SourceName}" };
                }
            }
        }

        public int Degree
        {
            get
            {
                return degree;
            }
            set
            {
                if (degree != value)
                {
                    degree = value;
                    OnChanged(new SimulationItem.SimulationEventArgs("Degree"));
                    this.RaisePropertyChanged("Degree");
                }
            }
        }
    }
}
