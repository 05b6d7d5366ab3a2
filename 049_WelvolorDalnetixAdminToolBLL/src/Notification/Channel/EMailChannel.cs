/*
 * Sends one HTML email to a single recipient after filling $key$ placeholders in subject and body.
 * Host and credentials come from the parameterless SmtpClient's configuration. A missing host is
 * only logged, while any other failure is logged and rethrown.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Welvolor.Dalnetix.AdminTool.BLL.Notification.Channel
{
    public class EMailChannel
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<EMailChannel>();
        
        public static void Send(string subject, string body, string to, Dictionary<string, string> parameters = null)
        {
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    if (!string.IsNullOrEmpty(pair.Key))
                    {
                        // Each non-empty key replaces every $key$ token, so with key "id" and
                        // value "7" the text "Ref $id$" becomes "Ref 7"; entries with an empty key
                        // are skipped.
                        subject = subject.Replace("$" + pair.Key + "$", pair.Value);
                        body = body.Replace("$" + pair.Key + "$", pair.Value);
                    }
                }
            }

            try
            {
                var msg = new MailMessage();
                // Line breaks become spaces because a mail subject header must stay on one line.
                msg.Subject = subject.Replace('\r', ' ').Replace('\n', ' ');
                msg.To.Add(new MailAddress(to));
                msg.IsBodyHtml = true;
                msg.Body = body;

                var client = new SmtpClient();

                if (String.IsNullOrEmpty(client.Host))
                {
                    Log.Warning($"Notification failed, host not defined");
                    return;
                }

                // The sender address is the user name of the configured credentials.
                msg.From = new MailAddress(((NetworkCredential)client.Credentials).UserName);
                client.Send(msg);
            }
            catch (Exception e)
            {
                Log.Warning(e, $"Notification failed");
                throw;
            }
        }
    }
}
