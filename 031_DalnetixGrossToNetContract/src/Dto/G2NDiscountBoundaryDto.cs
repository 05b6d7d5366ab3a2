/*
 * Holds one discount boundary: a minimum percentage, a minimum amount and a bonus, as bindable
 * decimals. Each setter stores its value and raises the inherited property-change notification
 * under the property's name, but only when the new value differs from the stored one.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountBoundaryDto : ObjectWithIdDto
    {
        private decimal _minPercentage;
        private decimal _minAmount;
        private decimal _bonus;

        public decimal MinPercentage
        {
            get
            {
                return this._minPercentage;
            }
            set
            {
                // Decimal equality ignores scale. Assigning 5.00 over a stored 5.0 therefore
                // returns early, raises nothing, and leaves 5.0 stored.
                if (this._minPercentage == value)
                    return;
                this._minPercentage = value;
                this.RaisePropertyChanged("MinPercentage");
            }
        }

        public decimal MinAmount
        {
            get
            {
                return this._minAmount;
            }
            set
            {
                if (value == this._minAmount)
                    return;
                this._minAmount = value;
                this.RaisePropertyChanged("MinAmount");
            }
        }

        public decimal Bonus
        {
            get
            {
                return this._bonus;
            }
            set
            {
                if (value == this._bonus)
                    return;
                this._bonus = value;
                this.RaisePropertyChanged("Bonus");
            }
        }
    }
}
