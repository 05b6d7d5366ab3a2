/*
 * One line of a stock transaction: product, amount, expiry, batch and price, with a key built from
 * batch, expiry and price.
 */
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class TransactionItemDto : OrderedKeyNameWithExtIdDto, IWarehouseProductKey
    {
        public Guid ProductId { get; set; }
        public decimal? Amount { get; set; }
        public WarehouseProductDto Product { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public decimal MaxAmount { get; set; }
        public string Batch { get; set; }
        public decimal Price { get; set; }
        public string SapNumber { get; set; }
        /// <summary>
        /// Produces batch/expiry/price: a null Batch becomes "-", a missing expiry becomes 0,
        /// otherwise the ToEpoch value, and the price is formatted with two decimals in the current
        /// culture. For example, no batch, no expiry and price 5 gives "-/0/5.00". The format
        /// matches WarehouseProductDto.ProductKey, so keys from both types can be compared.
        /// </summary>
        public string ProductKey
        {
            get
            {
                return $"{Batch ?? "-"}/{(ExpirationDate.HasValue ? ExpirationDate.Value.ToEpoch() : 0)}/{(Price == decimal.Zero ? decimal.Zero : Price):f2}";
            }
        }
    }
}
