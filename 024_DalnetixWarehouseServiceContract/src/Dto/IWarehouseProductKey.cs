/*
 * Pairs a product id with a key string to identify a stock line.
 */
using System;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public interface IWarehouseProductKey
    {
        string ProductKey { get; }
        Guid ProductId { get; }
    }
}
