/*
 * Email adapter that keeps the normal To, Cc and Bcc recipients in production and elsewhere sends
 * only to configured test addresses. Each getter reads its key (TestEmail, TestCc, TestBcc) from
 * AppConfiguration.Configuration, falling back to ConfigurationManager.AppSettings.
 */
using Welvolor.Notification;
using PRIVONOR.Configuration;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.XPath;
using Microsoft.Extensions.Configuration;

namespace Dalnetix.Notification
{
    /// <summary>
    /// This extended email adapter redirects content on test and development environments.
    /// </summary>
    public class EmailDataAdapterEx : EmailDataAdapter
    {
        public override IEnumerable<EmailAddress> GetRecipients()
        {
            if (AppConfiguration.IsProduction)
            {
                return base.GetRecipients();
            }

            var recs = AppConfiguration.Configuration.GetValue<string>("TestEmail") ?? System.Configuration.ConfigurationManager.AppSettings["TestEmail"];
            // The value is split on semicolons with empty entries dropped and no trimming, so
            // "first;;second" yields two addresses. A missing key gives an empty list, so outside
            // production nothing reaches the original recipients.
            return (recs?.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries) ?? [])
                .Select(EmailAddress.Create)
                .ToList();
        }

        public override IEnumerable<EmailAddress> GetCc()
        {
            if (AppConfiguration.IsProduction)
            {
                return base.GetCc();
            }

            // Same rules as GetRecipients: without TestCc, no copies are sent outside production.
            var recs = AppConfiguration.Configuration.GetValue<string>("TestCc") ?? System.Configuration.ConfigurationManager.AppSettings["TestCc"];
            return (recs?.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries) ?? [])
                .Select(EmailAddress.Create)
                .ToList();
        }

        public override IEnumerable<EmailAddress> GetBcc()
        {
            if (AppConfiguration.IsProduction)
            {
                return base.GetBcc();
            }

            var recs = AppConfiguration.Configuration.GetValue<string>("TestBcc") ?? System.Configuration.ConfigurationManager.AppSettings["TestBcc"];
            return (recs?.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries) ?? [])
                .Select(x => EmailAddress.Create(x))
                .ToList();
        }
    }
}
