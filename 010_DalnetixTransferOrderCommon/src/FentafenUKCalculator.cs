/*
 * Runs the base calculation and then a special calculation, passing itself under the "calculator"
 * key so that step can reach Prices. ExportSettings wraps the same price list, so PricesProvider
 * must be set before either is used.
 */
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public class FentafenUKCalculator : BaseCalculator
    {
        public override object ExportSettings() =>
            new MessageDto<List<ProductPriceDto>>(Prices);

        protected IProductPricesProvider PricesProvider { get; set; }

        public List<ProductPriceDto> Prices => PricesProvider.Prices;

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            order = base.Calculate(order);

            var customParameters = new Dictionary<string, object>();
            customParameters["calculator"] = this;

            SpecialCalculation(order, customParameters);

            return order;
        }
    }
}
