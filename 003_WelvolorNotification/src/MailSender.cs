/*
 * Builds MIME messages and sends them through an SMTP server with STARTTLS and username/password
 * login. The two BuildMessage variants differ only in taking one attachment path or a list of
 * them; their output goes to SendEmail or SendEmails, or to the async forms. Each send call opens
 * its own SMTP connection, sends every message on it in order and then disconnects, even when a
 * send fails.
 */
using MailKit.Net.Smtp;
using MimeKit;
using MimeKit.Text;
using Serilog;

namespace Welvolor.Notification;

public class MailSender
{
    private readonly string _host;
    private readonly string _username;
    private readonly string _password;
    private readonly int _port;

    /// <summary>
    /// Port 587 by default, the submission port used with STARTTLS in SendEmails.
    /// </summary>
    public MailSender(string host, string username, string password, int port = 587)
    {
        _host = host;
        _username = username;
        _password = password;
        _port = port;
    }

    public static MimeMessage BuildMessage(string from, string sendTo, string subject, string? replyTo = null, string? textBody = null,
        string? htmlBody = null, string? attachment = null)
    {
        var message = new MimeMessage
        {
            Sender = MailboxAddress.Parse(from),
            Subject = subject
        };
        message.From.Add(InternetAddress.Parse(from));

        // Reply-to addresses are semicolon-separated. A null value falls back to the sender, while
        // an empty string yields no reply-to address. Example: "a@x;;b@y" gives two entries.
        var addresses = replyTo?.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? [from];
        foreach (var address in addresses)
        {
            message.ReplyTo.Add(InternetAddress.Parse(address));
        }

        // Recipients are split the same way with empty entries dropped, so "a@x;b@y;" adds two To
        // addresses, each of which must parse as an address.
        foreach (var address in sendTo.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            message.To.Add(InternetAddress.Parse(address));
        }

        var builder = new BodyBuilder();
        if (!string.IsNullOrEmpty(textBody))
        {
            builder.TextBody = textBody;
        }

        if (!string.IsNullOrEmpty(htmlBody))
        {
            builder.HtmlBody = htmlBody;
        }

        // The string is a file path; MimeKit's Attachments.Add reads that file from disk and takes
        // its name and type from it.
        if (!string.IsNullOrEmpty(attachment))
            builder.Attachments.Add(attachment);

        // With both bodies set this yields a multipart/alternative body; attachments wrap it in
        // multipart/mixed.
        message.Body = builder.ToMessageBody();

        return message;
    }

    public static MimeMessage BuildMessage2(string from, string sendTo, string subject, string? replyTo = null, string? textBody = null,
        string? htmlBody = null, List<string>? attachments = null)
    {
        var message = new MimeMessage
        {
            Sender = MailboxAddress.Parse(from),
            Subject = subject
        };
        message.From.Add(InternetAddress.Parse(from));

        var addresses = replyTo?.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? [from];
        foreach (var address in addresses)
        {
            message.ReplyTo.Add(InternetAddress.Parse(address));
        }

        foreach (var address in sendTo.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            message.To.Add(InternetAddress.Parse(address));
        }

        var builder = new BodyBuilder();
        if (!string.IsNullOrEmpty(textBody))
        {
            builder.TextBody = textBody;
        }

        if (!string.IsNullOrEmpty(htmlBody))
        {
            builder.HtmlBody = htmlBody;
        }

        // A null list adds no attachments; each entry is a file path, read as in BuildMessage.
        if (attachments != null)
            foreach (var attachment in attachments)
            {
                builder.Attachments.Add(attachment);
            }

        message.Body = builder.ToMessageBody();

        return message;
    }

    public void SendEmail(MimeMessage message, CancellationToken cancellationToken = default)
    {
        SendEmails([message], cancellationToken);
    }

    public void SendEmails(IEnumerable<MimeMessage> messages, CancellationToken cancellationToken = default)
    {
        Log.Debug("Sending email");
        // The using disposes the client after the finally block has disconnected it.
        using var smtpClient = new SmtpClient();
        try
        {
            smtpClient.Connect(_host, _port, MailKit.Security.SecureSocketOptions.StartTls, cancellationToken);
            // Authenticate the user with username and password
            smtpClient.Authenticate(_username, _password, cancellationToken);
            // All messages share one authenticated session; a failure on one skips the rest, and
            // the exception propagates after the disconnect.
            foreach (var message in messages)
            {
                smtpClient.Send(message, cancellationToken);
            }
        }
        finally
        {
            // Disconnect from the server
            smtpClient.Disconnect(true, cancellationToken);
        }
    }

    public async Task SendEmailAsync(MimeMessage message, CancellationToken cancellationToken = default)
    {
        await SendEmailsAsync([message], cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Async counterpart of SendEmails, in the same single-connection order: connect, authenticate,
    /// send each message, disconnect.
    /// </summary>
    public async Task SendEmailsAsync(IEnumerable<MimeMessage> messages, CancellationToken cancellationToken = default)
    {
        Log.Debug("Sending email");
        using var smtpClient = new SmtpClient();
        try
        {
            await smtpClient.ConnectAsync(_host, _port, MailKit.Security.SecureSocketOptions.StartTls, cancellationToken)
                .ConfigureAwait(false);
            // Authenticate the user with username and password
            await smtpClient.AuthenticateAsync(_username, _password, cancellationToken).ConfigureAwait(false);
            foreach (var message in messages)
            {
                await smtpClient.SendAsync(message, cancellationToken).ConfigureAwait(false);
            }
        }
        finally
        {
            // Disconnect from the server
            await smtpClient.DisconnectAsync(true, cancellationToken).ConfigureAwait(false);
        }
    }

    [Obsolete("Better to use MimeMessage directly")]
    public void SendEmail(System.Net.Mail.MailMessage message, CancellationToken cancellationToken = default)
    {
        // Converts the System.Net.Mail message to a MimeMessage and sends it over its own
        // connection.
        SendEmail(MimeMessage.CreateFromMailMessage(message), cancellationToken);
    }
}
