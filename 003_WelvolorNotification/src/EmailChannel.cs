/*
 * Turns an XML payload into a MIME message and sends it over SMTP, either at once or deferred
 * until the ambient transaction completes. Send parses the payload and takes the subject, HTML
 * body and plain text from its email element. It takes addresses, attachments and linked resources
 * from an EmailDataAdapter. When deferring, messages are queued in thread-static state tied to the
 * current transaction; the first message of a transaction registers a completion handler and tests
 * the SMTP connection. The handler sends the queued list only if the transaction committed.
 */
using PRIVONOR.Core;
using MimeKit;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Transactions;
using System.Xml;
using System.Xml.Linq;
using Welvolor.Notification.Dto;
using MimeKit.Utils;

namespace Welvolor.Notification
{
    public class EmailChannel : IChannel
    {
        /// <summary>
        /// The configuration used for emails
        /// </summary>
        public EmailConfiguration? EmailConfiguration { get; set; }

        /// <summary>
        /// Instance configuration wins over the static default; with neither set, any use throws.
        /// </summary>
        private EmailConfiguration Cfg
        {
            get
            {
                return EmailConfiguration ?? EmailConfiguration.Default ?? throw new ArgumentNullException("Emailing is not configured");
            }
        }

        /// <summary>
        /// Messages deferred until the ambient transaction completes. The list is per thread and is
        /// handed to the completion handler, which may run on another thread.
        /// </summary>
        [ThreadStatic]
        private static List<MimeMessage>? _transactionMessages;

        /// <summary>
        /// Transaction that owns this thread's pending list; a message joins that list only while
        /// the same transaction is current, otherwise a new list and a new handler are started.
        /// </summary>
        [ThreadStatic]
        private static Transaction? _transactionMessagesOwner;


        public void Send(object? data, INotificationEvent ne, IDataAdapter da)
        {
            PRIVONORAssertUtils.ArgumentNotNull(ne, "event");
            // Only EmailDataAdapter supplies addresses and resources, so any other adapter, or
            // null, is rejected.
            var emeld = (da as EmailDataAdapter) ?? throw new ArgumentNullException("da");

            var xdoc = ParseData(data);

            var message = new MimeMessage();
            message.Priority = MessagePriority.Normal;

            String subject = GetSubject(xdoc);
            message.Subject = subject;

            BodyBuilder body = new BodyBuilder();
            // Each body part is optional; only the parts found in the XML are set.
            String? html = GetEmailBody(xdoc);
            if (html != null)
            {
                body.HtmlBody = html;
            }

            String? plainText = GetPlainText(xdoc);
            if (plainText != null)
            {
                body.TextBody = plainText;
            }

            foreach (var lur in emeld.GetLinkedResources())
            {
                if (lur == null)
                {
                    throw new ArgumentNullException();
                }

                // Resources keep the Id that GetImageUrl gave them, so cid: links in the HTML
                // match; a resource with no Id gets a fresh one.
                var mp = body.LinkedResources.Add(lur.Name, lur.Data, MimeKit.ContentType.Parse(lur.ContentType));
                mp.ContentId = lur.Id ?? MimeKit.Utils.MimeUtils.GenerateMessageId();
            }

            foreach (var att in emeld.GetAttachments())
            {
                if (att == null)
                {
                    throw new ArgumentNullException();
                }

                var mp = body.Attachments.Add(att.Name!, att.Data!, MimeKit.ContentType.Parse(att.ContentType));
            }

            message.Body = body.ToMessageBody();

            // Entries with an empty or missing address are skipped by AddMailAddress, so a null
            // sender leaves From empty.
            AddMailAddress(message.From, emeld.GetSenderAddress());
            foreach (var it in emeld.GetRecipients())
            {
                AddMailAddress(message.To, it);
            }
            foreach (var it in emeld.GetReplyTo())
            {
                AddMailAddress(message.ReplyTo, it);
            }
            foreach (var it in emeld.GetCc())
            {
                AddMailAddress(message.Cc, it);
            }
            foreach (var it in emeld.GetBcc())
            {
                AddMailAddress(message.Bcc, it);
            }

            // Sends at once when deferral is off or no ambient transaction exists; EmailEvent must
            // already be set, which happens when the factory assigns Event.
            if (!emeld.EmailEvent!.SendOnTransactionComplete || Transaction.Current == null)
            {
                SendEmails(new List<MimeMessage> { message });
            }
            else
            {
                // Later messages in the same transaction on this thread join the pending list, so
                // one handler sends them together.
                if (_transactionMessages != null && _transactionMessagesOwner == Transaction.Current)
                {
                    Log.Information("Adding email to transaction");
                    _transactionMessages.Add(message);
                }
                else
                {
                    Log.Information("Hooking sending emails to TransactionScope completion");
                    var messages = new List<MimeMessage> { message };
                    _transactionMessages = messages;
                    _transactionMessagesOwner = Transaction.Current;
                    // The handler may run on another thread, whose thread-static list is separate,
                    // so it swaps in this transaction's captured list, runs
                    // OnTransactionCompleted, and then restores that thread's own list, or clears
                    // it if it was this same list.
                    Transaction.Current.TransactionCompleted += (s, e) =>
                    {
                        var own = _transactionMessages;
                        _transactionMessages = messages;
                        OnTransactionCompleted(s, e);
                        _transactionMessages = ReferenceEquals(own, messages) ? null : own;
                    };
                    // An unreachable server rolls back the transaction here, after the message is
                    // queued.
                    CheckConnection();
                }
            }
        }

        /// <summary>
        /// Skips null or empty addresses; diacritics are stripped from the address before parsing,
        /// so an accented e becomes a plain e, while the display name keeps them.
        /// </summary>
        private static void AddMailAddress(InternetAddressList list, EmailAddress? address)
        {
            if (String.IsNullOrEmpty(address?.Address))
            {
                return;
            }

            InternetAddress ia = InternetAddress.Parse(RemoveDiacritics(address.Address));
            if (!String.IsNullOrEmpty(address.Name))
            {
                ia.Name = address.Name;
            }

            list.Add(ia);
        }

        protected virtual String? GetPlainText(XDocument xdoc)
        {
            // Every XML accessor requires the root element to be named email and throws
            // InvalidDataException otherwise.
            var email = xdoc.Element("email") ?? throw new InvalidDataException("Missing email element");

            // Returns the element's text content.
            return email.Element("emailPlainBody")?.Value;
        }

        protected virtual String? GetEmailBody(XDocument xdoc)
        {
            var email = xdoc.Element("email") ?? throw new InvalidDataException("Missing email element");
            var emailBody = email.Element("emailBody");

            if (emailBody == null)
                return null;
            // When emailBody exists it must wrap an html element, and the whole html element, tags
            // included, is serialized as the HTML body.
            var h = emailBody.Element("html") ?? throw new InvalidDataException("Missing html element");
            return h.ToString(SaveOptions.None);
        }

        private static String GetSubject(XContainer xdoc)
        {
            var email = xdoc.Element("email") ?? throw new InvalidDataException("Missing email element");
            var emailSubject = email.Element("emailSubject") ?? throw new InvalidDataException("Missing subject element");
            // Line breaks are replaced with spaces so the subject stays on one line, e.g. "A\r\nB"
            // becomes "A  B".
            return emailSubject.Value.Replace('\r', ' ').Replace('\n', ' ');
        }

        protected virtual XDocument ParseData(object? data)
        {
            XDocument xdoc;
            if (data is byte[] byteData)
            {
                using (var str = new MemoryStream(byteData))
                using (var reader = new XmlTextReader(str))
                {
                    // With no resolver, external DTDs and entities are not fetched while the bytes
                    // are loaded.
                    reader.XmlResolver = null;
                    xdoc = XDocument.Load(reader);
                }
            }
            else if (data is String stringData)
            {
                xdoc = XDocument.Parse(stringData);
            }
            else
            {
                throw new ArgumentOutOfRangeException("data", data, "Supports only byte[] or string");
            }

            return xdoc;
        }

        private static string RemoveDiacritics(String s)
        {
            // FormD splits accented letters into a base letter plus combining marks, and the loop
            // drops the NonSpacingMark characters, so "é" becomes "e".
            s = s.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();

            for (int ich = 0; ich < s.Length; ich++)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(s[ich]) != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(s[ich]);
                }
            }

            return sb.ToString();
        }

        private void SendEmails(ICollection<MimeMessage> emails)
        {
            Log.Information("Sending {0} emails", emails.Count);
            // Server, username and password are all required; any of them being null throws
            // InvalidOperationException before anything is sent.
            MailSender msndr = new MailSender(
                Cfg.SmtpServer ?? throw new InvalidOperationException(),
                Cfg.SmtpUsername ?? throw new InvalidOperationException(),
                Cfg.SmtpPassword ?? throw new InvalidOperationException(),
                Cfg.SmtpPort);
            try
            {
                msndr.SendEmails(emails);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Error occured when sending emails.");
                // The failure is logged and rethrown, so an immediate send fails the Send call,
                // while on the deferred path OnTransactionCompleted catches it and logs it again.
                throw;
            }
        }

        private void CheckConnection()
        {
            try
            {
                // Only a failed connection test rolls back; exceptions from the test itself, or a
                // missing server, are logged and swallowed, and the transaction continues.
                if (!SmtpHelper.TestConnection(Cfg.SmtpServer ?? throw new InvalidOperationException(), Cfg.SmtpPort))
                {
                    Log.Error("Can't connect to SMTP server");
                    Transaction.Current?.Rollback();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Unhandled exception during email preparation");
            }
        }

        /// <summary>
        /// Runs on commit and on rollback alike, and sends the queued messages only on commit. The list
        /// is cleared before sending so a failure never resends it, and errors are logged instead
        /// of thrown because completion handlers must not throw.
        /// </summary>
        private void OnTransactionCompleted(object? sender, TransactionEventArgs e)
        {
            try
            {
                if (_transactionMessages == null)
                {
                    Log.Warning("Email provider enlisted in transaction, but no emails registered");
                    return;
                }
                var messages = _transactionMessages;
                _transactionMessages = null;
                // Any status other than Committed, including a missing transaction, discards the
                // queued messages.
                if (e.Transaction?.TransactionInformation.Status != TransactionStatus.Committed)
                {
                    Log.Information("Transaction not committed, emails discarded");
                    return;
                }
                SendEmails(messages);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Sending emails on commit failed");
            }
        }
    }
}
