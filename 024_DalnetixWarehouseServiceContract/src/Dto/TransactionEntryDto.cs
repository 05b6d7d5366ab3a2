/*
 * Header of one stock transaction as passed between the warehouse service and its callers: number,
 * dates, source warehouse, operation, status, targets, items and attachments, plus flags the
 * caller uses to decide what it may do with it.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class TransactionEntryDto : OrderedKeyNameWithExtIdDto
    {
        /// <summary>
        /// Only Targets gets a list here; Items, AvailableStates and Attachments stay null until
        /// something assigns them.
        /// </summary>
        public TransactionEntryDto()
        {
            Targets = new List<NamedObjectWithExtIdDto>();
        }

        public string TrnNum { get; set; }

        /// <summary>
        /// Shows TransferDate when it has a value and otherwise CreateDate, in the current
        /// culture's short date pattern; a transaction with no transfer date set therefore displays
        /// its creation date.
        /// </summary>
        public string DateString
        {
            get => TransferDate.HasValue ? TransferDate.Value.ToShortDateString() : CreateDate.ToShortDateString();
        }

        public DateTime CreateDate { get; set; }
        public Guid SrcWarehousId { get; set; }
        public WarehouseDto Warehouse { get; set; }
        public OperationTypeDto Operation { get; set; }
        public TransactionStatus Status { get; set; }
        public IList<NamedObjectWithExtIdDto> Targets { get; set; }
        public IList<TransactionItemDto> Items { get; set; }
        public string Description { get; set; }
        public bool IsReadOnly { get; set; }
        public IList<TransactionStatus> AvailableStates { get; set; }
        public DateTime? TransferDate { get; set; }
        public bool Accepting { get; set; }
        public TransactionType Type { get; set; }
        public bool HasAttachment { get; set; }
        public IList<AttachmentDto> Attachments { get; set; }
        public bool CanSign { get; set; }
        public Guid TargetId { get; set; }
    }
}
