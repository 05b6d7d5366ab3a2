/*
 * Projects a monthly expense that grows at RaiseInPercentPa per year, compounded monthly and
 * counted from the current clock time. PercentRaises offers the values 1 to 10, but the setter
 * accepts any int.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class ExpenseSimulationItem : SimulationItem
    {
        private readonly List<int> percentRaises = new List<int>
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10
        };

        private int raiseInPercentPa = 3;

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            markerItem = null;
            value = 0;
            if (IsActive)
            {
                // Months are approximated as 30-day blocks from DateTime.Now and truncated toward
                // zero. Past dates therefore give negative exponents and shrink the value, and
                // results drift as the clock moves.
                var effective = (int)(((date - System.DateTime.Now).TotalDays) / 30);
                // Dividing by 12.0 keeps the rate fractional. For example, Base 10000 at 3 % and
                // 360 days ahead gives 10000 × 1.0025^12 ≈ 10304.16, which is cast to 10304.
                value = (int)(Base * Math.Pow((1 + ((RaiseInPercentPa / 12.0) / 100)), effective));
            }
        }

        public List<int> PercentRaises => percentRaises;

        public int RaiseInPercentPa
        {
            get
            {
                return raiseInPercentPa;
            }
            set
            {
                if (raiseInPercentPa != value)
                {
                    raiseInPercentPa = value;
                    this.RaisePropertyChanged("RaiseInPercentPa");
                    OnChanged(new SimulationItem.SimulationEventArgs("RaiseInPercentPa"));
                }
            }
        }
    }
}
