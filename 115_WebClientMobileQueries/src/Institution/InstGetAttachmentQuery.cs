/*
 * Identifies one attachment and its institution by two Guids.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstGetAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid instiid { get; set; }
    }
}
