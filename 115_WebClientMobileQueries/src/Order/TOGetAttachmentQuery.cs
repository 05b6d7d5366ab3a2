/*
 * Identifies one attachment and its order by two Guids.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class TOGetAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid orderId { get; set; }
    }
}
