/*
 * Identifies one attachment and its person by two Guids.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersGetAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid personid { get; set; }
    }
}
