/*
 * Transaction content: optional source, target and type ids and a TransactionType, a required
 * date, an optional transid, TransactionItemDto items and a note.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHSummaryQuery
    {
        public Guid? SourceWhId { get; set; }
        public Guid? targetid { get; set; }
        public Guid? typeid { get; set; }
        public TransactionType? type { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime date { get; set; }
        public Guid? transid { get; set; }
        public IList<TransactionItemDto> items { get; set; }
        public string note { get; set; }
    }
}
