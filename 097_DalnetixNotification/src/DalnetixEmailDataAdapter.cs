/*
 * Email data adapter that leaves addressing to the inherited adapter in production and, elsewhere,
 * redirects mail to test addresses read from configuration. Each test key (TestEmail, TestCc,
 * TestBcc, TestFrom) is looked up first through the application configuration and then in
 * AppSettings, and its value is split on semicolons into addresses. Attachments come from the
 * context given through SetData, which also becomes the adapter's Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Notification;
using Microsoft.Extensions.Configuration;

namespace Dalnetix.Notification
{
    public class DalnetixEmailDataAdapter : EmailDataAdapter, IDalnetixDataAdapter
    {
        public IDalnetixNotificationDataContext Context { get; set; }

        /// <summary>
        /// Outside production every To address comes from the TestEmail setting; the event's own
        /// recipients are not consulted.
        /// </summary>
        public override IEnumerable<EmailAddress> GetRecipients()
        {
            //Production
            if (PRIVONOR.Configuration.AppConfiguration.IsProduction)
                return base.GetRecipients();
            //Development
            else
            {
                string emailTo = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue<string>("TestEmail")??
                    System.Configuration.ConfigurationManager.AppSettings["TestEmail"];
                // Empty entries are dropped, so "a@x;;b@x;" gives two recipients.
                List<EmailAddress> to = emailTo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => EmailAddress.Create(x)).ToList();
                return to;
            }
        }

        public override IEnumerable<EmailAddress> GetCc()
        {
            //Production
            if (PRIVONOR.Configuration.AppConfiguration.IsProduction)
                return base.GetCc();
            //Development
            else
            {
                string emailTo = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue<string>("TestCc") ??
                    System.Configuration.ConfigurationManager.AppSettings["TestCc"];
                // A missing key yields an empty list rather than null, so callers can enumerate
                // the result without a check.
                List<EmailAddress> to = emailTo?.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => EmailAddress.Create(x)).ToList() ?? new List<EmailAddress>();
                return to;
            }
        }

        public override IEnumerable<EmailAddress> GetBcc()
        {
            //Production
            if (PRIVONOR.Configuration.AppConfiguration.IsProduction)
                return base.GetBcc();
            //Development
            else
            {
                string emailTo = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue<string>("TestBcc") ??
                    System.Configuration.ConfigurationManager.AppSettings["TestBcc"];
                List<EmailAddress> to = emailTo?.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => EmailAddress.Create(x)).ToList() ?? new List<EmailAddress>();
                return to;
            }
        }

        public override EmailAddress GetSenderAddress()
        {
            //Production
            if (PRIVONOR.Configuration.AppConfiguration.IsProduction)
                return base.GetSenderAddress();
            //Development
            else
            {
                string emailTo = PRIVONOR.Configuration.AppConfiguration.Configuration.GetValue<string>("TestFrom") ??
                    System.Configuration.ConfigurationManager.AppSettings["TestFrom"];
                // Only the first address is used as sender; a missing key gives null, and a value
                // holding only separators gives an empty list and so also null.
                List<EmailAddress>? to = emailTo?.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => EmailAddress.Create(x)).ToList();
                if (to == null) 
                    return null;

                return to?.FirstOrDefault();
            }
        }

        public override IEnumerable<Welvolor.Notification.Dto.AttachmentDto> GetAttachments()
        {            
            // Without a context an empty list is returned; otherwise the context's attachment list
            // is passed through as it is.
            if(Context == null)
                return new List<Welvolor.Notification.Dto.AttachmentDto>();
            
            return Context?.Attachments;
        }

        /// <summary>
        /// Stores the context twice: typed in Context, which GetAttachments reads, and untyped in
        /// the inherited Data, which Notify passes to template rendering.
        /// </summary>
        public void SetData(IDalnetixNotificationDataContext data)
        {
            // Create data wrapper that will decide which email to send
            Context = data;

            //Set the data to main context
            this.Data = data;
        }
    }
}
