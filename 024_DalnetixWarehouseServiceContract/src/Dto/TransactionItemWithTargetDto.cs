/*
 * Pairs an inventory item with the target id, date and transaction type it is attached to.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class TransactionItemWithTargetDto
    {
        public InventoryItemDto Item { get; set; }
        public Guid TargetId { get; set; }
        public DateTime TransferDate { get; set; }
        public TransactionType Type { get; set; }
    }
}
