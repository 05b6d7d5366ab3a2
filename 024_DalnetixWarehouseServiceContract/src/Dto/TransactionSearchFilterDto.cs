/*
 * Criteria for searching transactions; nullable fields may be left unset, and Status holds a list
 * of statuses.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class TransactionSearchFilterDto
    {
        /// <summary>
        /// A new filter starts with an empty Status list and PopulateAmount off, so it carries no
        /// status criteria.
        /// </summary>
        public TransactionSearchFilterDto()
        {
            PopulateAmount = false;
            Status = new List<TransactionStatus>();
        }

        public Guid? TargetId { get; set; }
        public Guid? TransId { get; set; }
        public TransactionType? Type { get; set; }
        public IList<TransactionStatus> Status { get; set; }
        public Guid? WarehouseId { get; set; }
        public DateTime? DateFrom { get; set; }
        public bool PopulateAmount { get; set; }
        public DateTime? DateTo { get; set; }
    }
}
