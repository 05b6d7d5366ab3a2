/*
 * Email fields in which From and To are single strings while Cc, Bcc and ReplyTo are lists;
 * attachments are referenced by Guid, not by content.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Sync
{
    public class SendEmailQuery
    {
        public string From { get; set; }
        public string To { get; set; }
        public List<string> Cc { get; set; }
        public List<string> Bcc { get; set; }
        public string Subject { get; set; }
        public List<string> ReplyTo { get; set; }
        public string Body { get; set; }
        public List<Guid> Attachments { get; set; }
    }
}
