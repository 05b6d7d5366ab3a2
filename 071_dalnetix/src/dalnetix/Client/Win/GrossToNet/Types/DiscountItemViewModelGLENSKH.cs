/*
 * Maps a discount item DTO onto the GLENSKH item view model; both GLENSKH and GLENSKK discount
 * view models call Create to load items and to clone a row.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;


namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountItemViewModelGLENSKH : DiscountItemViewModelGLENF_Mkt_Retezec_Letak
    {
        /// <summary>
        /// Declared new, so it hides the base Create; only calls that name this type produce
        /// GLENSKH items.
        /// </summary>
        public new static DiscountItemViewModelGLENSKH Create(G2NDiscountItemDto obj)
        {
            // Product fields are read through obj.Product, so a DTO with a null Product throws
            // here; the price comes from CenaVyrobce.
            var item = new DiscountItemViewModelGLENSKH
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                SalesPreviousYear = obj.SalesPreviousYear,
                GrossPreviousYear = obj.GrossPreviousYear,
                Gross = obj.Gross,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                BonusAbsolut = obj.BonusAbsolut,
                LoweredPrice = obj.LoweredPrice,
                EstimatedAmount = obj.EstimatedAmount,
                ProductExtIdno2 = obj.Product.Idno2
            };

            return item;
        }

    }
}
