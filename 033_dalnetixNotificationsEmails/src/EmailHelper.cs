/*
 * Renders email templates and sends the resulting messages. Render builds a template manager over
 * the template store and passes it to RenderInternal. RenderInternal runs the template through an
 * XSL-rendering processor and reads the subject and HTML body out of the resulting email XML. Send
 * builds a MailMessage from address lists, stored binary attachments and an optional file, hands
 * it to the located MailSender and records an audit entry. The sender and the audit service are
 * resolved on first use and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;
using Welvolor.Notification;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Templates.Dao.Contract;
using Serilog;
using System.Xml.Linq;
using Welvolor.Templates;
using IDataAdapterFactory = Welvolor.Templates.IDataAdapterFactory;
using Welvolor.Helper.Compression;
using System.IO;

namespace dalnetix.Notifications.Emails
{
    public static class EmailHelper
    {
        private static readonly ILogger Log =
                Serilog.Log.ForContext(typeof(EmailHelper));

        /// <summary>
        /// The locator lookup runs on first access, not at type initialization. With the default
        /// Lazy mode only one thread runs it, and if it throws, the same exception is rethrown on
        /// every later access.
        /// </summary>
        private static readonly Lazy<MailSender> Sender =
            new Lazy<MailSender>(() => Locator.Get<MailSender>("MailSender"));

        private static readonly Lazy<IAuditService> AuditService =
            new Lazy<IAuditService>(() => Locator.Get<IAuditService>("AuditService"));

        /// <summary>
        /// The comparer ignores case, so ".PDF" and ".pdf" both map to application/pdf.
        /// </summary>
        private static readonly Dictionary<string, string> MimeMap =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {".doc", "application/msword"},
                {".docm", "application/vnd.ms-word.document.macroEnabled.12"},
                {".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                {".xls", "application/vnd.ms-excel"},
                {".xlsb", "application/vnd.ms-excel.sheet.binary.macroEnabled.12"},
                {".xlsm", "application/vnd.ms-excel.sheet.macroEnabled.12"},
                {".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"},
                {".pdf", "application/pdf"},
                {".zip", "application/zip"},
                {".7z", "application/x-7z-compressed"},
                {".csv", "text/csv"}
            };

        /// <summary>
        /// Renders with templates loaded by name from the template store and the base data adapter
        /// factory. It returns false instead of throwing when rendering fails.
        /// </summary>
        public static bool Render(string template, object data, out string subject, out string body)
        {
            DalnetixSLTemplateManager templateManager =
                new DalnetixSLTemplateManager(Locator.Get<ITemplateStoreDao>("TemplateStoreDao"));
            return RenderInternal(templateManager, new BaseDataAdapterFactory(), template, data, out subject, out body);
        }

        /// <summary>
        /// Both out values start as null and are set only on success. Any exception during
        /// rendering or parsing is logged, and the method returns false.
        /// </summary>
        public static bool RenderInternal(
            ITemplateManager templateManager, IDataAdapterFactory dataAdapterFactory, string template, object data, out string subject, out string body)
        {
            subject = null;
            body = null;
            if (string.IsNullOrEmpty(template))
            {
                Log.Error("Template not specified");
                return false;
            }
            try
            {
                Log.Debug("Preparing email");
                StandardTemplateProcessor templateProcesssor = new StandardTemplateProcessor();
                templateProcesssor.DataAdapterFactory = dataAdapterFactory;
                templateProcesssor.Render = new XSLRender();
                templateProcesssor.TemplateManager = templateManager;
                Log.Verbose("Rendering");
                IDocument doc = templateProcesssor.RenderDocument(template, data, new ProcessingInfo());
                Log.Verbose("Executing XSLT");
                // The rendered text must be XML with an email root holding emailSubject and
                // emailBody/html. If any of these elements is missing, the resulting
                // NullReferenceException is caught below and the method returns false.
                XDocument xDoc = XDocument.Parse(doc.Data.ToString());
                Log.Verbose("Parsing template");
                XElement email = xDoc.Element("email");
                //! We can’t use different types of breaks into one subject, so we are going to replace all breaks by space
                subject = email.Element("emailSubject").Value.Replace('\r', ' ').Replace('\n', ' ');
                // The body is the whole html element serialized with its markup, html tag
                // included, not just its inner text.
                body = email.Element("emailBody").Element("html").ToString(SaveOptions.None);
                Log.Verbose("Email prepared");
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to prepare email");
                return false;
            }
        }

        /// <summary>
        /// Returns false when an attachment id has no stored data, and then sends nothing. Send
        /// failures are rethrown after logging. It returns true only after the mail has been sent
        /// and audited. Only the to string is split and trimmed; bcc, cc and replyTo entries are
        /// added as given.
        /// </summary>
        public static bool Send(string subject, string body, string sendFrom, List<string> replyTo, string to, List<string> bcc,
            List<Guid> attachments, Guid userId, List<string> cc = null, string filePathToAttach = null)
        {
            using (MailMessage mail = new MailMessage())
            {
                if (!string.IsNullOrWhiteSpace(to))
                {
                    foreach (var toAddress in to.Split(';', ','))
                    {
                        if (!string.IsNullOrWhiteSpace(toAddress.Trim()))
                        {
                            mail.To.Add(toAddress.Trim());
                        }
                    }
                }
                if (bcc != null)
                {
                    foreach (var bccAddress in bcc)
                    {
                        mail.Bcc.Add(bccAddress);
                    }
                }
                if (cc != null)
                {
                    foreach (var ccAddress in cc)
                    {
                        mail.CC.Add(ccAddress);
                    }
                }
                mail.Subject = subject;
                mail.Body = body;
                mail.BodyEncoding = Encoding.UTF8;
                mail.IsBodyHtml = true;
                mail.From = new System.Net.Mail.MailAddress(string.IsNullOrEmpty(sendFrom) ? "noreply@mailer.example" : sendFrom);
                if (replyTo != null && replyTo.Count > 0)
                {
                    foreach (var repTo in replyTo)
                    {
                        mail.ReplyToList.Add(new MailAddress(repTo));
                    }
                }
                if (attachments != null && attachments.Any())
                {
                    // All ids are fetched in one lookup and then matched one by one in the
                    // requested order. Attachments therefore keep that order, and a repeated id is
                    // attached twice.
                    IBinaryDataDao binaryDataDao = Locator.Get<IBinaryDataDao>("BinaryDataDao");
                    var binaryData = binaryDataDao.SearchByIds(attachments);
                    foreach (var binaryDataId in attachments)
                    {
                        var bin = binaryData.FirstOrDefault((f) => f.Id == binaryDataId);
                        if (bin == null)
                        {
                            Log.Warning("Can't find binary data attachment id: " + binaryDataId);
                            // Leaving here disposes the message together with any attachments
                            // already added.
                            return false;
                        }
                        // Data stored bzip-compressed is decompressed first; other data is
                        // attached as stored. The content type comes from the file name's
                        // extension.
                        Attachment att = new Attachment(new MemoryStream(bin.CompressedData.IsBzip() ? bin.CompressedData.Decompress() : bin.CompressedData), bin.FileName, GetMimeType(bin.FileName));
                        mail.Attachments.Add(att);
                    }
                }

                // A path that does not exist is skipped without any message. The opened stream
                // belongs to the attachment and is closed when the message is disposed.
                if (!string.IsNullOrEmpty(filePathToAttach) && File.Exists(filePathToAttach))
                {
                    Attachment att = new Attachment(File.Open(filePathToAttach, FileMode.Open, FileAccess.Read), Path.GetFileName(filePathToAttach), GetMimeType(filePathToAttach));
                    mail.Attachments.Add(att);
                }
                
                try
                {
                    Sender.Value.SendEmail(mail);
                    // The audit entry is written only after a successful send. Attachment ids are
                    // joined with ';', or left null when no list was given.
                    string attIds = (attachments == null ? null : String.Join(";", attachments));
                    AuditService.Value.Audit("EMAIL", "SEND", new { to = to, subject = subject, attachments = attIds, filePathToAttach = filePathToAttach }, userId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Unable to send email");
                    throw;
                }
                return true;
            }
        }

        /// <summary>
        /// Unknown extensions and names without an extension fall back to application/octet-stream.
        /// For example, "report.PDF" maps to application/pdf and "notes.txt" to
        /// application/octet-stream.
        /// </summary>
        private static string GetMimeType(string filename)
        {
            string ext = Path.GetExtension(filename);
            if (!MimeMap.ContainsKey(ext))
            {
                return "application/octet-stream";
            }
            return MimeMap[ext];
        }
    }
}
