/*
 * Maps a product row of a turnover discount between its DTO and view model. It carries only
 * product identity, price display and estimated amount, plus a Checked flag derived when the row
 * is loaded.
 */
using System;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK
{
    public class DiscountItemViewModelK : DiscountItemViewModelBase
    {
        /// <summary>
        /// Checked is not written to the DTO; only the id, the product reference and the estimated
        /// amount are sent.
        /// </summary>
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto
            {
                Id = this.Id,
                Product = new ProductDto(this.ProductId),
                EstimatedAmount = this.EstimatedAmount
            };
        }

        public static DiscountItemViewModelK Create(G2NDiscountItemDto obj)
        {
            // A saved item has a non-empty id and comes back ticked. A row with Guid.Empty starts
            // unticked.
            return new DiscountItemViewModelK
            {
                Id = obj.Id,

                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                ProductExtIdno2 = obj.Product.Idno2,

                Checked = obj.Id != Guid.Empty, 
                EstimatedAmount = obj.EstimatedAmount
            };
        }
    }
}
