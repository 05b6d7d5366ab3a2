/*
 * Holds one product row of a financial-bonus correction. Editing sales, amount, lowered price or
 * bonus percentage recomputes the new gross and net, the original and corrected gross-to-net
 * amounts and their difference, and raises change notifications for the values that depend on
 * them. G2NKorekce can also be typed in directly, and its setter works the bonus percentage back
 * out from it. Create builds a row from a G2NDiscountItemDto, and CreateDto writes the editable
 * values back into a new one.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE
{
    public class DiscountItemViewModelQ : DiscountItemViewModelBase
    {
        private decimal _sales = 0;
        /// <summary>
        /// The computed properties below have no backing fields, so the Sales setter raises
        /// notifications for each one that reads Sales.
        /// </summary>
        public override decimal Sales
        {
            get => _sales;
            set
            {
                _sales = value;
                UiRaisePropertyChanged("Sales");
                UiRaisePropertyChanged("NovyNet");
                UiRaisePropertyChanged("NovyGross");
                UiRaisePropertyChanged("G2N");
                UiRaisePropertyChanged("Korekce");
            }
        }

        public override decimal NovyGross => LoweredPrice*Sales;
        /// <summary>
        /// Gross is priced on Sales but the bonus on Amount. For example, LoweredPrice 100, Sales
        /// 50, FinBonus 10 and Amount 40 give 5000 - 400 = 4600.
        /// </summary>
        public override decimal NovyNet => LoweredPrice*Sales - LoweredPrice*FinBonus/100*Amount;
        /// <summary>
        /// Uses OriginalFinBonus rather than FinBonus, so it keeps the bonus as loaded while the
        /// user edits FinBonus. Assignments are discarded.
        /// </summary>
        public override decimal G2N { get => LoweredPrice*OriginalFinBonus/100*Sales; set { } }

        public override decimal G2NKorekce
        {
            get
            {
                // Rounded to two decimals with midpoint away from zero, so 12.345 becomes 12.35.
                return System.Math.Round(LoweredPrice * FinBonus / 100 * Amount, 2, System.MidpointRounding.AwayFromZero);
            }
            set
            {
                // Skips the assignment when price times amount is zero, which avoids a division by
                // zero. For example, price 200, amount 10 and value 150 give FinBonus = 100 * 150
                // / 2000 = 7.5.
                if (LoweredPrice * Amount != 0)
                {
                    FinBonus = 100 * value / (LoweredPrice * Amount);
                    UiRaisePropertyChanged("FinBonus");
                    UiRaisePropertyChanged("G2NKorekce");
                }
            }
        }

        /// <summary>
        /// Positive when the corrected bonus amount is smaller than the original one.
        /// </summary>
        public override decimal Korekce => G2N - G2NKorekce;

        public override int Amount
        {
            get => base.Amount;
            set
            {
                base.Amount = value;
                // Keeps BonusAbsolut in step with the unrounded G2NKorekce formula, using the
                // FinBonus already set.
                BonusAbsolut = LoweredPrice * FinBonus/100*  Amount;
                UiRaisePropertyChanged("NovyNet");
                UiRaisePropertyChanged("G2NKorekce");
                UiRaisePropertyChanged("Korekce");
            }
        }

        public override bool IsEditable
        {
            get => base.IsEditable;
            set
            {
                if (base.IsEditable != value) { base.IsEditable = value; }
            }
        }
        public override bool IsSuperUser
        {
            get => base.IsSuperUser;
            set
            {
                if (base.IsSuperUser == value)
                    return;
                base.IsSuperUser = value;
            }
        }

        public override decimal LoweredPrice
        {
            get
            {
                // A zero lowered price falls back to ProductPrice, so every price-based value uses
                // the manufacturer price until a lowered price is set.
                if (base.LoweredPrice == 0)
                {
                    return ProductPrice;
                }
                return base.LoweredPrice;
            }
            set
            {
                if (value == base.LoweredPrice)
                    return;
                base.LoweredPrice = value;
            }
        }

        public override decimal FinBonus
        {
            get => base.FinBonus;
            set
            {
                base.FinBonus = value;
                BonusAbsolut = LoweredPrice * FinBonus/100*  Amount;
                UiRaisePropertyChanged("FinBonus");
                UiRaisePropertyChanged("G2NKorekce");
                UiRaisePropertyChanged("NovyNet");
            }
        }

        /// <summary>
        /// LoweredPrice goes through the getter, so a row with no lowered price exports
        /// ProductPrice.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
            {
                Id = this.Id,
                Product = new ProductDto(this.ProductId),
                Sales = this.Sales,
                Amount = this.Amount,
                FinancialBonus = this.FinBonus, 
                Note = this.Note,
                LoweredPrice = this.LoweredPrice,
                ValidFrom = this.ValidFrom,
                ValidTo = this.ValidTo
            };
        }

        /// <summary>
        /// Initializer order matters. ProductPrice comes before LoweredPrice for the fallback, and
        /// FinBonus comes after Amount and LoweredPrice, so the last BonusAbsolut uses the loaded
        /// values. OriginalFinBonus freezes the loaded bonus for G2N.
        /// </summary>
        public static DiscountItemViewModelQ Create(G2NDiscountItemDto obj)
        {
            return new DiscountItemViewModelQ
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductSap = obj.Product.Sap,
                ProductExtIdno2 = obj.Product.Idno2,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                Amount = obj.Amount,
                LoweredPrice = obj.LoweredPrice,
                FinBonus = obj.FinancialBonus,
                OriginalFinBonus = obj.FinancialBonus,
                Note = obj.Note,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                CostPrice = obj.CostPrice
            };
        }
    }
}
