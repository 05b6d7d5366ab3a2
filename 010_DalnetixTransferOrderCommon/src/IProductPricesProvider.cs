/*
 * Contract exposing a list of product prices through a read-only property.
 */
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public interface IProductPricesProvider
    {
        List<ProductPriceDto> Prices { get; }
    }
}
