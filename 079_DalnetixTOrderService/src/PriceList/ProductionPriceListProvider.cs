/*
 * Always returns the production price list, ignoring both the institution and the template, or
 * null when no production price type is defined; unlike BelsatraCZPriceListProvider it does no
 * caching and passes false as the key flag.
 */
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.PriceList;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.PriceList
{
    public class ProductionPriceListProvider : IPriceListProvider
    {
        public IList<ProductPriceDto> GetPriceList(Guid? institutionId, TransferOrderTemplateDto template)
        {
            IList<ProductPriceDto> rv = null;
            if (ProductPriceTypes.ProductionPrice != null)
            {
                rv = ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, false)];
            }
            return rv;
        }
    }
}
