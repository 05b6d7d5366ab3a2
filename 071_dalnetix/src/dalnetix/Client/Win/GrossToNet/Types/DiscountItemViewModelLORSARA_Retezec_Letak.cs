/*
 * Wraps one discount line for a price-lowering discount and keeps the producer price
 * (ProductPrice), the lowered price and the bonus percentage (FinBonus) in step. Setting the price
 * derives the percentage and setting the percentage derives the price. G2N, NovyGross, NovyNet and
 * the margin are computed on read. Create and CreateDto move the item to and from a DTO, carrying
 * the lowered price in SalesAveragePrice. Each setter raises change notifications for the computed
 * values that depend on it.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountItemViewModelLORSARA_Retezec_Letak : DiscountItemViewModelBase
    {
        /// <summary>
        /// The DTO's LoweredPrice and SalesAveragePrice both come from the LoweredPrice getter, so
        /// with a nonzero FinBonus the value sent is the one derived from ProductPrice.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            G2NDiscountItemDto ret = new G2NDiscountItemDto
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                FinancialBonus = FinBonus,
                LoweredPrice = LoweredPrice,
                Sales = Sales,
                SalesPreviousYear = SalesPreviousYear,
                SalesAveragePrice = LoweredPrice,
                Gross = Gross,
                GrossPreviousYear = GrossPreviousYear,
                BonusAbsolut = BonusAbsolut,
                CostPrice = CostPrice,
                MtpPrice = MtpPrice,
                EstimatedAmount = EstimatedAmount,
            };

            // Dates are converted with ToUtcDate only when set; an unset date leaves the DTO field
            // at its default.
            if (ValidFrom.HasValue)
            {
                ret.ValidFrom = ValidFrom.Value.ToUtcDate();
            }
            if (ValidTo.HasValue)
            {
                ret.ValidTo = ValidTo.Value.ToUtcDate();
            }
            
            return ret;
        }

        public static DiscountItemViewModelLORSARA_Retezec_Letak Create(G2NDiscountItemDto obj)
        {
            // Initializer order matters: ProductPrice is assigned before LoweredPrice, whose
            // setter derives FinBonus from it, and FinBonus is assigned after that, so the bonus
            // stored in the DTO replaces the derived one.
            return new DiscountItemViewModelLORSARA_Retezec_Letak
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductExtIdno2 = obj.Product.Idno2,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                SalesPreviousYear = obj.SalesPreviousYear,
                GrossPreviousYear = obj.GrossPreviousYear,
                LoweredPrice = obj.SalesAveragePrice,
                Gross = obj.Gross,
                FinBonus = obj.FinancialBonus,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                BonusAbsolut = obj.BonusAbsolut,
                CostPrice = obj.CostPrice,
                MtpPrice = obj.MtpPrice,
                EstimatedAmount = obj.EstimatedAmount,
            };
        }

        private decimal _sales;
        /// <summary>
        /// Sales feeds G2N, NovyGross, NovyNet and CostPriceMargin, so each of those is
        /// re-announced when it changes, together with MtpPrice.
        /// </summary>
        public override decimal Sales
        {
            get => _sales;
            set
            {
                _sales = value;
                UiRaisePropertyChanged(nameof(G2N));
                UiRaisePropertyChanged(nameof(NovyGross));
                UiRaisePropertyChanged(nameof(NovyNet));
                UiRaisePropertyChanged(nameof(CostPriceMargin));
                UiRaisePropertyChanged(nameof(MtpPrice));
            }
        }

        private decimal _salesPreviousYear;
        public decimal SalesPreviousYear
        {
            get => _salesPreviousYear;
            set
            {
                _salesPreviousYear = value;
                UiRaisePropertyChanged(nameof(G2N_PreviousYear));
            }
        }

        private decimal _grossPreviousYear;
        public override decimal GrossPreviousYear
        {
            get => _grossPreviousYear;
            set
            {
                _grossPreviousYear = value;
                UiRaisePropertyChanged(nameof(G2N_PreviousYear));
            }
        }

        /// <summary>
        /// There is no backing field here; the value is kept by the base class and the values
        /// computed from it are re-announced.
        /// </summary>
        public override decimal FinBonus
        {
            get { return base.FinBonus; }
            set
            {
                base.FinBonus = value;
                UiRaisePropertyChanged(nameof(G2N_PreviousYear));
                UiRaisePropertyChanged(nameof(G2N));
                UiRaisePropertyChanged(nameof(NovyNet));
            }
        }

        /// <summary>
        /// Margin is a fraction of the lowered price: lowered 200 and cost 150 give 0.25. A zero
        /// price yields 0 instead of dividing by zero.
        /// </summary>
        public override decimal CostPriceMargin => LoweredPrice == 0 ? 0 : (LoweredPrice - CostPrice) / LoweredPrice;

        public override decimal LoweredPrice
        {
            // With a nonzero bonus the price is derived: ProductPrice 200 and FinBonus 10 give
            // 180. Only a zero bonus returns the stored value.
            get => FinBonus == 0 ? base.LoweredPrice : ProductPrice * (1 - FinBonus / 100m);
            set
            {
                // The comparison uses the stored value, not the getter, so a derived price can
                // still be stored by setting the same number.
                if (base.LoweredPrice == value)
                    return;

                base.LoweredPrice = value;
                // Back-computes the bonus: ProductPrice 200 and lowered 150 give (200 - 150) / 200
                // * 100 = 25. A zero on either side sets the bonus to 0, which makes the getter
                // return the stored price.
                FinBonus = base.LoweredPrice == 0 || ProductPrice == 0 ? 0 : (ProductPrice - base.LoweredPrice) / ProductPrice * 100;

                UiRaisePropertyChanged(nameof(NovyNet));
                UiRaisePropertyChanged(nameof(NovyGross));
                UiRaisePropertyChanged(nameof(PriceGroup));
                UiRaisePropertyChanged(nameof(LoweredPricePercentage));
                UiRaisePropertyChanged(nameof(CostPriceMargin));
            }
        }

        public override decimal LoweredPricePercentage
        {
            get => FinBonus;
            set
            {
                LoweredPrice = ProductPrice * (1 - value / 100m);
                // The LoweredPrice setter has already recomputed FinBonus from the price;
                // assigning value afterwards keeps the percentage exactly as entered.
                FinBonus = value;

                UiRaisePropertyChanged(nameof(NovyNet));
                UiRaisePropertyChanged(nameof(NovyGross));
                UiRaisePropertyChanged(nameof(PriceGroup));
                UiRaisePropertyChanged(nameof(LoweredPrice));
                UiRaisePropertyChanged(nameof(CostPriceMargin));
            }
        }

        /// <summary>
        /// Bonus on last year's gross: a gross of 5000 at 10 percent gives 500.
        /// </summary>
        public override decimal G2N_PreviousYear => GrossPreviousYear * FinBonus / 100;
        /// <summary>
        /// G2N, NovyGross and NovyNet all read the getter price, so NovyNet is NovyGross minus G2N.
        /// Price 180, sales 10 and bonus 10 give 180 for G2N, 1800 for NovyGross and 1620 for
        /// NovyNet.
        /// </summary>
        public override decimal G2N => LoweredPrice * Sales * FinBonus / 100;

        public override decimal NovyGross => LoweredPrice * Sales;
        public override decimal NovyNet => LoweredPrice * Sales * (100 - FinBonus) / 100;
    }
}
