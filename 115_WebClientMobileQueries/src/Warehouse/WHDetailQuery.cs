/*
 * Every field is optional: transid, targetid, operationid, a TransactionType, a string datefrom, a
 * sort column and srcwhid.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHDetailQuery
    {
        public Guid? transid { get; set; }
        public Guid? targetid { get; set; }
        public Guid? operationid { get; set; }
        public TransactionType? type { get; set; }
        public string datefrom { get; set; }
        public string sortcolumn { get; set; }
        public Guid? srcwhid { get; set; }
    }
}
