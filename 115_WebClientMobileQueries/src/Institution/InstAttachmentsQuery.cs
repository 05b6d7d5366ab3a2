/*
 * Carries only the institution Guid, instiid.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstAttachmentsQuery
    {
        public Guid instiid { get; set; }
    }
}
