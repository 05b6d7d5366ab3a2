/*
 * Pairs a trnid Guid with a required TransactionStatus value.
 */
using Dalnetix.Warehouse.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHSwitchQuery
    {
        public Guid trnid { get; set; }
        public TransactionStatus status { get; set; }
    }
}
