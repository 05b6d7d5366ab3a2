/*
 * Downloads every message from a POP3 mailbox and saves the attachments that have the configured
 * extension into the download folder, then deletes the messages. It then passes each file in that
 * folder to the subclass's ProcessFile. A file that succeeds moves to "processed" with a timestamp
 * suffix, and a file that fails moves to "errores", with an optional notice email. DownloadEmails
 * must finish before ProcessFiles runs, because ProcessFiles only sees the files already on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welvolor.Notification;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using MailKit;
using MailKit.Net.Pop3;
using MimeKit;
using MimeKit.Tnef;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public abstract class BaseMailImport : IOrderWorker {
	private static readonly ILogger Log = Serilog.Log.ForContext<BaseMailImport>();
	private readonly EmailConfiguration _emailCfg;
	private readonly MailSender _mailSender;
	private readonly string _channelName;
	private readonly string _attachmentExtension;
	private readonly string _downloadPath;
	private readonly string _failureNotifyEmails;

	protected BaseMailImport(
		EmailConfiguration emailConfiguration, int intervalInMinutes,
		string channelName,
		string attachmentExtension,
		string downloadPath,
		string failureNotifyEmails) {
		_attachmentExtension = attachmentExtension;
		_emailCfg = emailConfiguration;
		_mailSender = new MailSender(emailConfiguration.SmtpServer, emailConfiguration.SmtpUsername,
			emailConfiguration.SmtpPassword, emailConfiguration.SmtpPort);
		_channelName = channelName;
		_downloadPath = downloadPath;
		_failureNotifyEmails = failureNotifyEmails;
		IntervalInMinutes = intervalInMinutes;
	}

	protected abstract TransferOrderDto ProcessFile(string filename);
	public int IntervalInMinutes { get; }

	/// <summary>
	/// ProcessFiles is an iterator, so files are parsed and moved only as the caller enumerates the
	/// result.
	/// </summary>
	public IEnumerable<TransferOrderDto> DoWork() {
		try {
			// An empty mailbox returns nothing at all, so files left in the folder wait for a run
			// that finds mail. A fetch exception is only logged, and the files saved before it are
			// still processed.
			if (!DownloadEmails()) return Array.Empty<TransferOrderDto>();
		} catch (Exception ex) {
			Log.Error(ex, "Can't fetch emails");
		}
		return ProcessFiles();
	}

	private bool DownloadEmails() {
		using Pop3Client client = new Pop3Client();
		try {
			Log.Information("Connecting to POP3 server {Host}:{Port}", _emailCfg.PopServer, _emailCfg.PopPort);
			client.Connect(_emailCfg.PopServer, _emailCfg.PopPort, true);
			Log.Information("Authenticating to POP3 server, user {User}", _emailCfg.PopUsername);
			client.Authenticate(_emailCfg.PopUsername, _emailCfg.PopPassword);
			Log.Information("Authentication succeeded");

			var count = client.Count;
			if (count == 0) {
				Log.Information("Mailbox is empty");
				return false;
			}

			Log.Information("Fetching {Count} emails", count);
			var messages = client.GetMessages(0, count);
			foreach (var message in messages) {
				var senderAddress = message.From.OfType<MailboxAddress>().FirstOrDefault()?.Address;
				Log.Information("Fetching mail from: {Email}", senderAddress);
				// TNEF parts are expanded into the attachments inside them. A part is kept if it
				// is marked as an attachment or is application/octet-stream, has a file name, and
				// its extension matches the configured one, ignoring case.
				var attachments = message.BodyParts.OfType<MimePart>()
					.SelectMany(p => p is TnefPart tnef ? tnef.ExtractAttachments().OfType<MimePart>() : new[] { p })
					.Where(p => (p.IsAttachment ||
						p.ContentType.MimeType == "application/octet-stream") && !string.IsNullOrEmpty(p.FileName) &&
						_attachmentExtension.Equals(Path.GetExtension(p.FileName), StringComparison.OrdinalIgnoreCase)
					)
					.ToList();

				if (!attachments.Any()) {
					Log.Information("Email doesn't have any {Extension} attachments, skipping", _attachmentExtension);
					continue;
				}

				foreach (MimePart part in attachments) {
					// Only the file name is kept from the attachment, so paths inside it are
					// dropped. File.Create truncates, so an existing file with the same name is
					// fully replaced.
					var path = Path.Combine(_downloadPath, Path.ChangeExtension(Path.GetFileName(part.FileName),
						_attachmentExtension));
					Log.Information("Saving attachment: {File}", path);
					using var stream = File.Create(path);
					part.Content.DecodeTo(stream);
				}
			}

			// Messages are deleted only after the attachments of all fetched messages are saved.
			// An exception before this line leaves the mail on the server, although files already
			// written stay on disk. POP3 applies the deletions when Disconnect(true) sends QUIT.
			client.DeleteMessages(0, count);
		} finally {
			client.Disconnect(true);
		}

		return true;
	}

	private IEnumerable<TransferOrderDto> ProcessFiles() {
		var errorFolder = Path.Combine(_downloadPath, "errores");
		var successFolder = Path.Combine(_downloadPath, "processed");
		Directory.CreateDirectory(errorFolder);
		Directory.CreateDirectory(successFolder);
		// Only the top level of the folder is searched, so files already moved into the subfolders
		// are not picked up again.
		foreach (var filename in Directory.EnumerateFiles(_downloadPath, "*" + _attachmentExtension)) {
			Log.Information("Processing {File}", Path.GetFileName(filename));
			TransferOrderDto order = null;
			// For example, order.csv becomes order_ followed by the local time as yyyyMMddHHmmss,
			// then .csv.
			var newName = $"{Path.GetFileNameWithoutExtension(filename)}_{DateTime.Now:yyyyMMddHHmmss}{_attachmentExtension}";
			try {
				order = ProcessFile(filename);
				File.Move(filename, Path.Combine(successFolder, newName));
			} catch (Exception ex) {
				Log.Error(ex, "Can't process file: {File}", filename);
				// The notice is sent only when recipients are configured. A send failure is only
				// logged, so the file still moves to "errores".
				if (!string.IsNullOrEmpty(_failureNotifyEmails)) {
					try {
						var bodyText = $"Dear customer,\r\n" +
							$"file {Path.GetFileName(filename)} is not possible to process automatically due to: {ex.Message}.\r\n" +
							"Please check the attachment (or FTP) and process it manually.\r\n\r\n" +
							"Best regards,\r\n" +
							"Your Welvolor Deamon";
						var subject = "Unable to process " + _channelName + " order";
						// The notice comes from the SMTP user account and attaches the failed file
						// before it is moved.
						var message = MailSender.BuildMessage(_emailCfg.SmtpUsername, _failureNotifyEmails, subject,
							null, bodyText, null, filename);
						_mailSender.SendEmail(message);
					} catch (Exception ex2) {
						Log.Error(ex2, "Unable to send email about an process error");
					}
				}
				File.Move(filename, Path.Combine(errorFolder, newName));
			}

			// A null result from ProcessFile still counts as success for the file, but no order is
			// yielded for it.
			if (order != null) {
				yield return order;
			}
		}
	}
}
