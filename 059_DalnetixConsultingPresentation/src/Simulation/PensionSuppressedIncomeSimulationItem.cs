/*
 * Income that yields the truncated Base only for dates before PensionYear and 0 from that year on.
 * Changing PensionYear raises only a property-change notification.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class PensionSuppressedIncomeSimulationItem : IncomeSimulationItem
    {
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

            // PensionYear defaults to 0, so derived items yield nothing until it is set.
            if (date.Year < PensionYear)
            {
                base.Calculate(date, out value, out markerItem);
            }
        }
    }
}
