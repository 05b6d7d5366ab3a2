/*
 * Income item whose per-date value ignores Base. An active item yields 100 for every date, plus
 * 12345 for years inside the disability range when both DisabilityFrom and DisabilityTo are set.
 * Each date setter compares with Nullable.Equals and raises only a property-change notification,
 * never Changed. IsVisible is forced true, so the item shows even with a zero Base.
 */
using ReactiveUI;
using System;
using System.Reactive.Linq;

namespace Dalnetix.Consulting.Presentation.Simulation
{
    public class LifeIncomeSimulationItem : IncomeSimulationItem
    {
        private DateTime? disabilityFrom;

        private DateTime? disabilityTo;

        private DateTime? inabilityFrom;

        private DateTime? inabilityTo;

        private int inabilityValue;

        private int disabilityValue;

        public DateTime? DisabilityFrom {
            get => disabilityFrom;
            set {
                // Nullable.Equals treats two nulls as equal and a null against a value as
                // different, so writing null over null raises nothing.
                if (Nullable.Equals(DisabilityFrom, value)) {
                    return;
                }

                disabilityFrom = value;
                this.RaisePropertyChanged(nameof(this.DisabilityFrom));
            }
        }

        public DateTime? DisabilityTo {
            get => disabilityTo;
            set {
                if (Nullable.Equals(DisabilityTo, value)) {
                    return;
                }

                disabilityTo = value;
                this.RaisePropertyChanged(nameof(this.DisabilityTo));
            }
        }

        public DateTime? InabilityFrom {
            get => inabilityFrom;
            set {
                if (Nullable.Equals(InabilityFrom, value)) {
                    return;
                }

                inabilityFrom = value;
                this.RaisePropertyChanged(nameof(this.InabilityFrom));
            }
        }

        public DateTime? InabilityTo {
            get => inabilityTo;
            set {
                if (Nullable.Equals(InabilityTo, value)) {
                    return;
                }

                inabilityTo = value;
                this.RaisePropertyChanged(nameof(this.InabilityTo));
            }
        }

        public int InabilityValue {
            get => inabilityValue;
            set {
                if (inabilityValue == value) {
                    return;
                }

                inabilityValue = value;
                this.RaisePropertyChanged(nameof(this.InabilityValue));
            }
        }

        public int DisabilityValue {
            get => disabilityValue;
            set {
                if (disabilityValue == value) {
                    return;
                }

                disabilityValue = value;
                this.RaisePropertyChanged(nameof(this.DisabilityValue));
            }
        }

        public override void Calculate(DateTime date, out int value, out MarkerItem markerItem)
        {
            value = 0;
            markerItem = null;

            if (!IsActive)
                return;

            value += 100;

            // Both ends of the range are required; if either is missing, the result stays 100.
            if (DisabilityFrom.HasValue) {
                if (DisabilityTo.HasValue) {

                    // Only the years are compared. From 2030-07-01 and To 2032-03-01 add 12345 in
                    // 2030 and 2031, giving 12445, while 2032 falls back to 100. A To year that is
                    // not after the From year adds nothing.
                    if (date.Year >= DisabilityFrom.Value.Year) {

                        if (date.Year < DisabilityTo.Value.Year) {
                            value += 12345;
                        }
                    }
                }

            }
        }

        public override bool IsVisible => true;
    }
}
