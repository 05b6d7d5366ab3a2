/*
 * Identifies an attachment on an order by two Guids, with a nullable status and a newName string.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TOAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid orderId { get; set; }
        public AttachmentStatus? status { get; set; }
        public string newName { get; set; }
    }
}
