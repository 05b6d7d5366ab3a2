/*
 * Main income that grows at RaiseInPercentPa per year, compounded monthly from the current time,
 * and stops at PensionYear. It replaces the inherited Calculate instead of calling it, so it
 * repeats the pension cutoff itself.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class MainIncomeSimulationItem : PensionSuppressedIncomeSimulationItem
    {
        private int raiseInPercentPa = 3;
        private readonly List<int> percentRaises = new List<int>
        {
            1, 2, 3, 4, 5, 6, 7, 8, 9, 10
        };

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

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // PensionYear defaults to 0, so the item yields 0 until it is set, and a date in
            // PensionYear itself already yields 0.
            if (date.Year < PensionYear)
            {
                // This uses the same 30-day month count and monthly compounding as
                // ExpenseSimulationItem: at 3 %, 12 counted months multiply Base by about 1.0304.
                var effective = (int)(((date - System.DateTime.Now).TotalDays) / 30);
                value = (int)(Base * Math.Pow((1 + ((RaiseInPercentPa / 12.0) / 100)), effective));
            }
        }

        public List<int> PercentRaises => percentRaises;
    }
}
