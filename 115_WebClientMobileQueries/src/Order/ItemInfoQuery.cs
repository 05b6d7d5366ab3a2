/*
 * Context for one order item: date, template, distributor and institution are all required value
 * types, carried alongside the TransferOrderItemDto itself.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class ItemInfoQuery
    {
        public DateTime orderDate { get; set; }
        public Guid templateId { get; set; }
        public Guid distributorId { get; set; }
        public Guid institutionId { get; set; }

        public TransferOrderItemDto item { get; set; }
    }
}
