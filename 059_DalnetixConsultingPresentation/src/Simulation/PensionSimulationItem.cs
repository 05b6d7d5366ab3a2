/*
 * Pays the truncated Base for each date from PensionYear for YearsOfSimulation years. January of
 * PensionYear is labelled with PensionAge, and January of the year after the window gets an end
 * marker. PensionYear, PensionAge and CalculateYears raise only property-change notifications;
 * YearsOfSimulation also fires Changed.
 */
using System;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class PensionSimulationItem : IncomeSimulationItem
    {
        private int yearsOfSimulation = 15;

        private int calculateYears;

        private int pensionYear;

        private int pensionAge;

        public int CalculateYears
        {
            get => calculateYears;
            set
            {
                if (calculateYears == value)
                {
                    return;
                }

                calculateYears = value;
                this.RaisePropertyChanged(nameof(CalculateYears));
            }
        }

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

        public int PensionAge
        {
            get => pensionAge;
            set
            {
                if (pensionAge == value)
                {
                    return;
                }

                pensionAge = value;
                this.RaisePropertyChanged(nameof(PensionAge));
            }
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            // The window is half-open: PensionYear 2040 with 15 years pays 2040 through 2054, and
            // the end marker lands in January 2055.
            if (date.Year >= PensionYear && date.Year < PensionYear + YearsOfSimulation)
            {
                // Goes through IncomeSimulationItem to SimulationItem.Calculate, which returns
                // (int)Base because IsActive has already been checked.
                base.Calculate(date, out value, out markerItem);

                if (date.Year == PensionYear && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Důchod ({PensionAge} let) - {SourceName}" };
                }
            }
            else
            {
                value = 0;
                markerItem = null;

                // The end marker is set only outside the window. With YearsOfSimulation 0, January
                // of PensionYear therefore gets the end marker and no payment.
                if (date.Year == PensionYear + YearsOfSimulation && date.Month == 1)
                {
                    markerItem = new MarkerItem { Text = $"Konec důchodu - {SourceName}" };
                }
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
