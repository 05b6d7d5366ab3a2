/*
 * Converts one discount item row between its view-model form and the G2NDiscountItemDto exchanged
 * with the service. Create copies product display fields, price, financial bonus, validity dates
 * and estimated amount out of a DTO. CreateDto sends back the id, a product reference built only
 * from ProductId, the bonus, the estimated amount and any validity dates that are set.
 */
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.G_SELLIN_BEZ_PODM
{
    public class DiscountItemViewModelG : DiscountItemViewModelBase
    {
        public override G2NDiscountItemDto CreateDto()
        {
            var dto = new G2NDiscountItemDto
            {
                Id = this.Id,
                Product = new ProductDto(this.ProductId),
                FinancialBonus = this.FinBonus,
                EstimatedAmount = this.EstimatedAmount
            };

            // Validity dates are optional; a missing one is not written, so the DTO property keeps
            // its own default, while a present one is converted with ToUtcDate.
            if (this.ValidFrom.HasValue)
            {
                dto.ValidFrom = this.ValidFrom.Value.ToUtcDate();
            }

            if (this.ValidTo.HasValue)
            {
                dto.ValidTo = this.ValidTo.Value.ToUtcDate();
            }

            return dto;
        }

        /// <summary>
        /// Reads obj.Product without a null check, so the incoming DTO must carry a product.
        /// </summary>
        public static DiscountItemViewModelG Create(G2NDiscountItemDto obj)
        {
            return new DiscountItemViewModelG
            {
                Id = obj.Id,

                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                FinBonus = obj.FinancialBonus,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                ProductExtIdno2 = obj.Product.Idno2,
                EstimatedAmount = obj.EstimatedAmount
            };
        }
    }
}
