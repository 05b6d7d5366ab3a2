/*
 * Exposes the prices of one price type, recomputed on every read of Prices from the current
 * PriceTypeKey.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class ProductPricesProvider : IProductPricesProvider
    {
        public string PriceTypeKey { get; set; }
        public List<ProductPriceDto> Prices
        {
            get
            {
                // PriceTypeKey is resolved to its type id and combined with false into the lookup
                // key. ToList returns a new list on each read.
                var priceKey = new ProductPricesKey(this.GetPriceTypeId(), false);
                return ProductPrices.ET[priceKey].ToList();
            }
        }
        private Guid GetPriceTypeId() => ProductPriceTypes.ET[this.PriceTypeKey].Id;
    }
}
