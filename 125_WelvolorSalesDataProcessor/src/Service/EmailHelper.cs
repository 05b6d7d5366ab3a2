/*
 * Reads and cleans up a POP3 mailbox, and sends status notices by mail. Every public POP3
 * operation goes through HandleMail, which connects, logs in, runs a callback and then disconnects
 * with QUIT. The first pass lists only headers and records each message's index. A later pass uses
 * those indexes to download the chosen messages, save their attachments to temp files, unpack
 * archives and resolve each file through the DAO. Server, port and fetch limit come from the
 * shared MailOptions instance.
 */
using Dalnetix.Core.Domain;
using Serilog;
using MailKit.Net.Pop3;
using MimeKit;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using welvolor.Common.Utils;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.EnumerationTables;
using System;
using System.IO;
using System.Threading;
using Welvolor.Notification;

namespace Welvolor.SalesDataProcessor.Service
{
    public static class EmailHelper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(EmailHelper));

        /// <summary>
        /// Opens one SSL POP3 session per call and returns whatever the callback yields. The type
        /// parameter lets callers that produce nothing return a dummy value. The finally block
        /// disconnects with QUIT, and POP3 only commits deletions at QUIT, so deletes take effect
        /// when the session ends.
        /// </summary>
        private static async Task<T> HandleMail<T>(string mailbox, string password, Func<Pop3Client, CancellationToken, Task<T>> doWork, CancellationToken cancellationToken)
        {
            using (var client = new Pop3Client())
            {
                try
                {
                    Log.Information("Connecting to POP3 server {0}:{1}", MailOptions.Instance.Server, MailOptions.Instance.Port);
                    await client.ConnectAsync(MailOptions.Instance.Server, MailOptions.Instance.Port, true, cancellationToken);

                    Log.Debug("Authenticating to POP3 server, user {0}", mailbox);
                    await client.AuthenticateAsync(mailbox, password, cancellationToken);
                    Log.Verbose("Authentication succeeded");

                    return await doWork(client, cancellationToken);
                }
                finally
                {
                    await client.DisconnectAsync(true, cancellationToken);
                }
            }
        }

        public static async Task<List<EmailItem>> FetchEmailsAsync(string mailbox, string password, CancellationToken cancellationToken)
        {
            return await HandleMail(mailbox, password, async (client, token) =>
            {
                try
                {
                    // Only the first min(limit, count) messages are listed. For example, a limit
                    // of 50 with 12 messages on the server lists 12.
                    int max = Math.Min(MailOptions.Instance.MaxMailsToFetch, client.Count);
                    Log.Information("Fetching {0} email(s)", max);

                    var mails = new List<EmailItem>();
                    for (int i = 0; i < max; i++)
                    {
                        // Only headers are downloaded here. The full message is fetched later by
                        // index.
                        var headers = await client.GetMessageHeadersAsync(i, cancellationToken);
                        mails.Add(CreateEmailItem(headers, i));
                    }
                    return mails;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Fetching emails failed");
                    throw;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Builds a MimeMessage from headers alone, which is enough for the id, subject, sender and
        /// date. The index is stored so the message can be found again in a later session.
        /// </summary>
        private static EmailItem CreateEmailItem(HeaderList headers, int index)
        {
            var item = new EmailItem { Index = index };
            var message = new MimeMessage(headers);
            item.Id = message.MessageId;
            item.Subject = message.Subject;
            item.Sender = message.From.ToString();
            item.Delivered = message.Date.LocalDateTime;
            return item;
        }

        public static async Task<List<ResolveResult>> ProcessSelectedEmailsAsync(IList<EmailItem> emails, List<ReportFile> existingFiles,
            string mailbox, string password, CommonDao commonDao, CancellationToken cancellationToken)
        {
            return await HandleMail(mailbox, password, async (client, token) =>
            {
                try
                {
                    // Connection and login failures happen in HandleMail, outside this try, so
                    // they still propagate. Only work inside this callback falls back to an empty
                    // list.
                    string rootPath = FileUtil.GetTempDirectory();

                    // ProcessEmail is lazy, so ToList forces every download and file write inside
                    // the try block.
                    var results = emails.SelectMany(e => ProcessEmail(e, client, rootPath)).ToList();

                    if (results.Any())
                    {
                        var tempPath = Path.GetTempPath();
                        foreach (var rr in results)
                        {
                            // Removes the system temp path wherever it appears in the path. This
                            // makes the path relative when rootPath lies under the temp directory.
                            rr.FullPath = rr.FullPath.Replace(tempPath, "");
                            if (await commonDao.Resolve(rr, token))
                            {
                                // AlreadyExists is set only when Resolve succeeds. A match needs
                                // both the same file type and the same distributor branch id.
                                rr.AlreadyExists = existingFiles.Any(f => f.FileType == rr.TypeOfFile && f.DistributorBranch.Id == rr.DistributorBranchId);
                            }
                        }
                    }

                    return results;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Can't handle email");
                    return new List<ResolveResult>();
                }
            }, cancellationToken);
        }

        public static async Task ClearMailboxAsync(string mailbox, string password, CancellationToken cancellationToken)
        {
            await HandleMail(mailbox, password, async (client, token) =>
            {
                await client.DeleteAllMessagesAsync(cancellationToken);
                return true;
            }, cancellationToken);
        }

        /// <summary>
        /// Iterator that yields one result per saved file. Nothing is fetched or written until it
        /// is enumerated. If the message can't be found again, nothing is yielded.
        /// </summary>
        private static IEnumerable<ResolveResult> ProcessEmail(EmailItem email, Pop3Client emailClient, string rootPath)
        {
            var message = GetEmailMessageFromServer(email, MailOptions.Instance.MaxMailsToFetch, emailClient);
            if (message == null)
            {
                yield break;
            }

            // TNEF parts are replaced by the attachments they contain. A part is kept if it is
            // flagged as an attachment or is an untyped octet-stream.
            var attachments = message.BodyParts.OfType<MimePart>()
                .SelectMany(p => p is MimeKit.Tnef.TnefPart tnef ? tnef.ExtractAttachments().OfType<MimePart>() : new[] { p })
                .Where(p => p.IsAttachment || p.ContentType.MimeType == "application/octet-stream").ToList();

            // The plain-text body is preferred, and the HTML body is used only when there is no
            // text body.
            var body = message.TextBody ?? message.HtmlBody;

            foreach (var attachment in attachments)
            {
                if (string.IsNullOrEmpty(attachment.FileName))
                {
                    continue;
                }

                var extension = System.IO.Path.GetExtension(attachment.FileName);
                // Each file gets a GUID name with its original extension, so attachments with the
                // same name don't overwrite each other.
                var filePath = System.IO.Path.Combine(rootPath, Guid.NewGuid() + extension);

                using (var stream = File.OpenWrite(filePath))
                {
                    attachment.Content.DecodeTo(stream);
                }

                // The extension check is case-sensitive. The archive is unpacked into a folder
                // named after its GUID and then deleted.
                if (extension == ".zip" || extension == ".arj")
                {
                    var extractPath = System.IO.Path.Combine(rootPath, System.IO.Path.GetFileNameWithoutExtension(filePath));
                    FileUtil.UnpackArchive(filePath, extractPath);
                    File.Delete(filePath);

                    // Lists only top-level files in the extracted folder. Files in subfolders are
                    // not yielded.
                    foreach (var zipEntry in Directory.GetFiles(extractPath))
                    {
                        yield return new ResolveResult(Path.GetFileName(zipEntry), zipEntry, message.Subject, message.MessageId, body);
                    }
                }
                else
                {
                    yield return new ResolveResult(attachment.FileName, filePath, message.Subject, message.MessageId, body);
                }
            }
        }

        /// <summary>
        /// Removes each matched id from the caller's list. When all ids match, the list ends up
        /// empty.
        /// </summary>
        public static async Task DeleteEmailsAsync(List<string> messageIds, string mailbox, string password, CancellationToken cancellationToken)
        {
            if (!messageIds.Any())
                return;

            Log.Information($"Deleting {messageIds.Count} emails");
            
            await HandleMail(mailbox, password, async (client, token) =>
            {
                int count = await client.GetMessageCountAsync(cancellationToken);

                // Walks from the last message down, downloading each whole message to compare its
                // Message-ID. It stops as soon as every id has been found.
                for (int i = count - 1; i >= 0; i--)
                {
                    var msg = await client.GetMessageAsync(i, cancellationToken);
                    if (messageIds.Contains(msg.MessageId))
                    {
                        await client.DeleteMessageAsync(i, cancellationToken);
                        messageIds.Remove(msg.MessageId);
                        if (!messageIds.Any())
                            break;
                    }
                }
                return true;
            }, cancellationToken);
        }

        /// <summary>
        /// Returns null for a null item or an out-of-range index.
        /// </summary>
        private static MimeMessage GetEmailMessageFromServer(EmailItem email, int maxMailsToFetch, Pop3Client emailClient)
        {
            if (email == null) return null;
            if (emailClient == null) throw new ArgumentNullException(nameof(emailClient), "POPClient is null.");
            if (!emailClient.IsConnected) throw new ApplicationException("POPClient is not connected.");

            try
            {
                MimeMessage message = null;
                if (email.Index >= 0 && email.Index < emailClient.Count)
                {
                    message = emailClient.GetMessage(email.Index);
                    // The stored index no longer points to the same message, for example because
                    // the mailbox changed. In that case it scans the first min(limit, count)
                    // messages, skipping the index already checked.
                    if (message.MessageId != email.Id)
                    {
                        for (int i = 0; i < Math.Min(maxMailsToFetch, emailClient.Count); i++)
                        {
                            if (i == email.Index) continue;
                            message = emailClient.GetMessage(i);
                            if (message.MessageId == email.Id) return message;
                        }
                        // The id was not found within the scanned range.
                        return null;
                    }
                }
                return message;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't fetch email from server");
                throw;
            }
        }

        public static void SendProcessStatusEmail(Domain.Environment environment, string subject, string body)
        {
            // Sends to the environment's notification recipients, with a fixed prefix on the
            // subject. It goes out through the same server host as POP3, using the mailbox's own
            // credentials.
            var mail = MailSender.BuildMessage(environment.MailBox, environment.ProcessErrorNotificationEmails, "Sales Data Processor: " + subject, "noreply@sender.example", body);
            var mailSender = new MailSender(MailOptions.Instance.Server, environment.MailBox, environment.MailPassword, 587);
            mailSender.SendEmail(mail);
        }
    }
}
