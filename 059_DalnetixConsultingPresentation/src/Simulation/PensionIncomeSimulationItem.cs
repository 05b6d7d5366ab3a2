/*
 * Spreads a lump Base evenly as monthly payments over YearsOfSimulation years, starting at
 * PensionYear. The item starts inactive. YearsOfSimulation fires both notifications, while
 * PensionYear fires only the property-change one.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class PensionIncomeSimulationItem : IncomeSimulationItem
    {
        private int pensionYear;

        private int yearsOfSimulation = 15;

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

        public PensionIncomeSimulationItem()
        {
            IsActive = false;
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            if (date.Year >= PensionYear && date.Year < PensionYear + YearsOfSimulation)
            {
                // Base 1,800,000 over 15 years gives 1,800,000 / 15 / 12 = 10000 per month. A
                // YearsOfSimulation of 0 never reaches this line because the range test fails
                // first, so no division by zero occurs.
                value = (int)(Base / YearsOfSimulation / 12.0);
            }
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
                    OnChanged(new SimulationItem.SimulationEventArgs("YearsOfSimulation"));
                }
            }
        }
    }
}
