/*
 * Stores the optimal payment figure of a summary item and raises a change notification only when
 * the stored value actually differs.
 */
namespace Dalnetix.Consulting.Presentation.LifeSummary
{
    using Dalnetix.Consulting.Presentation.PensionSummary;
    using ReactiveUI;

    public class LifeItem : SummaryItem
    {
        double _optimalPayment;
        public double OptimalPayment
        {
            get { return _optimalPayment; }
            set
            {
                if (_optimalPayment == value) return;
                _optimalPayment = value;
                this.RaisePropertyChanged(nameof(OptimalPayment));
            }
        }

        /// <summary>
        /// The base type returns an empty string; a derived type can override it.
        /// </summary>
        public virtual string MarkerText
        {
            get { return string.Empty; }
        }
    }
}
