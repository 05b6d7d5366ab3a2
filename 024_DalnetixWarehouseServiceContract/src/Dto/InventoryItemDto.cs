/*
 * One inventory line: a product with its current amount and a maximum amount.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class InventoryItemDto : ObjectWithIdDto
    {
        public decimal Amount { get; set; }
        public decimal MaxAmount { get; set; }
        public WarehouseProductDto Product { get; set; }

        /// <summary>
        /// MemberwiseClone copies fields one by one, so the clone and the original share the same
        /// Product object.
        /// </summary>
        public InventoryItemDto DeepClone()
        {
            return MemberwiseClone() as InventoryItemDto;
        }
    }
}
