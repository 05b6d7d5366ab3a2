/*
 * Contract returning product prices for a transfer-order template, optionally for one institution;
 * it is obtained through IPriceListProviderFactory.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract.PriceList
{
    public interface IPriceListProvider
    {
        IList<ProductPriceDto> GetPriceList(Guid? institutionId, TransferOrderTemplateDto template);
    }
}
