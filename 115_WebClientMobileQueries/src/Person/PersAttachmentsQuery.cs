/*
 * Carries only the person Guid, personid.
 */
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersAttachmentsQuery
    {
        public Guid personid { get; set; }
    }
}
