/*
 * Maps one discount line between its transfer object and an editable view model, and derives
 * turnover figures from the amount and the two prices. Create copies product data, price and sales
 * history from the DTO, while CreateDto sends back only the id, a product reference by id, the
 * lowered price and the amount. The LoweredPrice and Amount setters raise notifications for the
 * turnover values computed from them.
 */
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.A_SPEC_CENA
{
    public class DiscountItemViewModelA : ViewModels.DiscountItemViewModelBase
    {
        public override G2NDiscountItemDto CreateDto()
        {
            // The product is rebuilt from its id alone, so name, SAP code and sales figures are
            // not sent back.
            return new G2NDiscountItemDto()
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                LoweredPrice = LoweredPrice,
                Amount = Amount
            };
        }

        /// <summary>
        /// Both obj and obj.Product must be non-null, since their members are read directly.
        /// </summary>
        public static DiscountItemViewModelA Create(G2NDiscountItemDto obj)
        {
            return new DiscountItemViewModelA()
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                LoweredPrice = obj.LoweredPrice,
                Sales30Days = obj.Sales30Days,
                Sales90Days = obj.Sales90Days,
                Sales180Days = obj.Sales180Days,
                Amount = obj.Amount
            };
        }

        public override decimal TurnoverPrice => Amount * ProductPrice;
        public override decimal TurnoverNet => Amount * LoweredPrice;
        /// <summary>
        /// Negative when the lowered price is below the product price: Amount 10, LoweredPrice 80,
        /// ProductPrice 100 gives 10 * (80 - 100) = -200.
        /// </summary>
        public override decimal TurnoverG2N => Amount * (LoweredPrice - ProductPrice);

        public override decimal LoweredPrice
        {
            get => base.LoweredPrice;
            set
            {
                // Assigning the current value returns early and raises no notifications.
                if (value == base.LoweredPrice)
                    return;

                base.LoweredPrice = value;

                // TurnoverPrice does not use the lowered price, so it is not notified here.
                UiRaisePropertyChanged(nameof(TurnoverNet));
                UiRaisePropertyChanged(nameof(TurnoverG2N));
            }
        }

        public override int Amount
        {
            get => base.Amount;
            set
            {
                if (base.Amount == value)
                    return;

                base.Amount = value;

                // The amount feeds all three turnover values, so each is notified.
                UiRaisePropertyChanged(
                    nameof(TurnoverG2N),
                    nameof(TurnoverNet),
                    nameof(TurnoverPrice)
                    );
            }
        }
    }
}
