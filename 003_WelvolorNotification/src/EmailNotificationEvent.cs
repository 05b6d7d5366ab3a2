/*
 * Describes one email notification: identifiers, template and config names, the adapter and
 * channel type names the factories load, the subject, addresses, attachments, and whether sending
 * waits for the ambient transaction. Clone makes a copy through Populate, which subclasses can
 * override to copy extra state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Notification.Dto;

namespace Welvolor.Notification
{
    public class EmailNotificationEvent : INotificationEvent
    {
        public virtual String? Id { get; set; }
        public virtual String? Template { get; set; }
        public virtual String? Config { get; set; }
        public virtual String? DataAdapterClass { get; set; }
        public virtual String? ChannelClass { get; set; }
        public virtual String? Subject { get; set; }
        public virtual EmailAddress? From { get; set; }
        public virtual IList<EmailAddress>? ReplyTo { get; set; }
        public virtual IList<EmailAddress>? To { get; set; }
        public virtual IList<EmailAddress>? Cc { get; set; }
        public virtual IList<EmailAddress>? Bcc { get; set; }
        public virtual IList<AttachmentDto>? Attachments { get; set; }
        /// <summary>
        /// When true and a transaction is current, EmailChannel queues the message and sends it
        /// only if the transaction commits.
        /// </summary>
        public virtual bool SendOnTransactionComplete { get; set; } = false;

        public virtual INotificationEvent Clone()
        {
            EmailNotificationEvent ret = new EmailNotificationEvent();
            Populate(ret);
            return ret;
        }

        protected virtual void Populate(EmailNotificationEvent evnt)
        {
            evnt.Id = Id;
            evnt.Template = Template;
            evnt.Config = Config;
            evnt.DataAdapterClass = DataAdapterClass;
            evnt.ChannelClass = ChannelClass;
            evnt.Subject = Subject;
            // Addresses are cloned one by one, while Attachments gets a new list holding the same
            // AttachmentDto objects, so edits to an attachment show in both events.
            evnt.From = From?.Clone();
            evnt.ReplyTo = ReplyTo?.Select(x => x.Clone()).ToList();
            evnt.To = To?.Select(x => x.Clone()).ToList();
            evnt.Cc = Cc?.Select(x => x.Clone()).ToList();
            evnt.Bcc = Bcc?.Select(x => x.Clone()).ToList();
            evnt.Attachments = Attachments?.ToList();
            evnt.SendOnTransactionComplete = SendOnTransactionComplete;
        }
    }
}
