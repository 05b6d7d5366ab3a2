/*
 * Maps between item dtos and market-share item view models: Create copies the product's code,
 * name, id, maker price and molecule name, and CreateDto sends back only the item id and a product
 * reference built from ProductId.
 */
using System;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.M_MRKTSHARE_SELLIN
{
    public class DiscountItemViewModelM : DiscountItemViewModelBase
    {
        public override G2NDiscountItemDto CreateDto()
        {
            return new G2NDiscountItemDto {Id = Id, Product = new ProductDto(ProductId)};
        }

        public static DiscountItemViewModelM Create(G2NDiscountItemDto obj)
        {
            // Checked is true only for items that already carry an id; MoleculeName is an empty
            // string when the product has no brand or the brand no molecule.
            return new DiscountItemViewModelM
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Checked = obj.Id != Guid.Empty,
                MoleculeName = obj.Product.Brand != null && obj.Product.Brand.Molecule != null ? obj.Product.Brand.Molecule.Inn : "",
            };
        }
    }
}
