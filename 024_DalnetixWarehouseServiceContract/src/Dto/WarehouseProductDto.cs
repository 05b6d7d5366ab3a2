/*
 * A product as seen by the warehouse, adding a stock key and SapNumber to the base product.
 */
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class WarehouseProductDto : ProductDto, IWarehouseProductKey
    {
        /// <summary>
        /// The getter uses the same batch/expiry/price format as TransactionItemDto.ProductKey. The
        /// empty setter discards any assigned value, so the key always follows the current fields.
        /// </summary>
        public override string ProductKey
        {
            get
            {
                return $"{Batch ?? "-"}/{(ExpirationDate.HasValue ? ExpirationDate.Value.ToEpoch() : 0)}/{(Price == decimal.Zero ? decimal.Zero : Price):f2}";
            }
            set
            {
            }
        }

        /// <summary>
        /// Hides the base ProductId and returns the base Id instead.
        /// </summary>
        public new System.Guid ProductId
        {
            get { return base.Id; }
        }
        public string SapNumber { get; set; }
    }
}
