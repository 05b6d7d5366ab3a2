/*
 * Wraps a MailKit IMAP connection to read and manage the inbox. GetMessages downloads each message
 * not flagged deleted and stamps it with its server UID in a custom header. IsAnswered,
 * SetAnswered, DeleteMessage and Move parse that header to reach the same server message, so they
 * work only on messages from GetMessages. Init connects, logs in and opens the inbox on first use;
 * Move skips Init and expects an earlier call to have connected.
 */
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;

namespace Welvolor.Notification;

public class ImapClient : IAsyncDisposable, IDisposable
{
    private readonly MailKit.Net.Imap.ImapClient _client;
    private string _username;
    private int _port;
    private string _password;
    /// <summary>
    /// Null until Init opens the inbox; once it is set, Init returns at once and the connection is
    /// treated as ready.
    /// </summary>
    private IMailFolder _inbox;
    private string _host;

    public ImapClient(string host, string username, string password, int port = 993)
    {
        _host = host;
        _username = username;
        _password = password;
        _port = port;
        _client = new MailKit.Net.Imap.ImapClient();
    }

    /// <summary>
    /// Header that GetMessages adds to each message and GetUniqueId parses to recover that
    /// message's server UID.
    /// </summary>
    const string HeaderKey = "ImapUniqueId";

    public async IAsyncEnumerable<MimeMessage> GetMessages([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken ct = default)
    {
        await Init(ct).ConfigureAwait(false);

        // The range 0 to -1 fetches summaries for every message in the inbox, read or not, with
        // only UID and flags.
        var unreadIds = await _inbox.FetchAsync(0, -1, MessageSummaryItems.UniqueId | MessageSummaryItems.Flags, ct)
            .ConfigureAwait(false);
        // Summaries with no flags are kept, because the null check falls back to true; only their
        // UIDs are collected.
        var uids = unreadIds?
            .Where(m => !m.Flags?.HasFlag(MessageFlags.Deleted) ?? true)
            .Select(m => m.UniqueId).ToList();

        if (uids == null || uids.Count == 0)
        {
            yield break;
        }

        foreach (var uid in uids)
        {
            var msg = await _inbox.GetMessageAsync(uid, ct).ConfigureAwait(false);
            msg.Headers.Add(HeaderKey, uid.ToString());
            yield return msg;
        }
    }

    private async Task Init(CancellationToken ct)
    {
        if (_inbox != null) return;

        if (!_client.IsConnected)
            await _client.ConnectAsync(_host, _port, true, ct).ConfigureAwait(false);
        if (!_client.IsAuthenticated)
            await _client.AuthenticateAsync(_username, _password, ct).ConfigureAwait(false);
        _inbox = _client.Inbox ?? throw new InvalidOperationException("Inbox not found");
        // Read-write access is needed so that SetFlag and ExpungeAsync can change messages.
        await _inbox.OpenAsync(FolderAccess.ReadWrite, ct).ConfigureAwait(false);
    }

    
    public async Task<bool> IsAnswered(MimeMessage message, CancellationToken ct = default)
    {
        // The header is checked before Init, so a message without it fails without touching the
        // server.
        var uid = GetUniqueId(message);
        await Init(ct).ConfigureAwait(false);
        var m = await _inbox.FetchAsync([uid], MessageSummaryItems.Flags, ct).ConfigureAwait(false);
        return m != null && m.Count > 0 && m[0].Flags?.HasFlag(MessageFlags.Answered) == true;
    }

    public async Task SetAnswered(MimeMessage message, CancellationToken ct = default)
    {
        await SetFlag(message, MessageFlags.Answered, ct).ConfigureAwait(false);
    }

    public async Task DeleteMessage(MimeMessage message, CancellationToken ct = default)
    {
        await SetFlag(message, MessageFlags.Deleted, ct).ConfigureAwait(false);
        // Expunge removes every message in the inbox flagged deleted, not only this one.
        await _inbox.ExpungeAsync(ct).ConfigureAwait(false);
    }

    private async Task SetFlag(MimeMessage message, MessageFlags flag, CancellationToken ct)
    {
        var uid = GetUniqueId(message);
        await Init(ct).ConfigureAwait(false);
        await _inbox.AddFlagsAsync(uid, flag, true, ct).ConfigureAwait(false);
    }

    public static IEnumerable<string> GetAttachmentNames(MimeMessage msg)
    {
        // Uses the disposition file name and falls back to the content-type name; GetAttachment
        // matches on the same expression.
        return msg.Attachments
            .Select(a => a.ContentDisposition?.FileName ?? a.ContentType.Name);
    }

    public async Task GetAttachment(MimeMessage msg, string filename, Stream stream, CancellationToken ct = default)
    {
        var attachment = msg.Attachments
            .FirstOrDefault(a => filename
                .Equals(a.ContentDisposition?.FileName ?? a.ContentType.Name, StringComparison.Ordinal)) 
                ?? throw new ArgumentOutOfRangeException(nameof(filename), filename, "Attachment not found");

        // An attached message is written out whole; other attachments are decoded from their
        // transfer encoding into the stream.
        if (attachment is MessagePart rfc822)
        {
            await rfc822.Message.WriteToAsync(stream, ct).ConfigureAwait(false);
        }
        else
        {
            var part = (MimePart)attachment;
            await part.Content.DecodeToAsync(stream, ct).ConfigureAwait(false);
        }
    }

    static UniqueId GetUniqueId(MimeMessage message)
    {
        var uidStr = message.Headers[HeaderKey];
        ArgumentNullException.ThrowIfNull(uidStr, "Can't find header: ImapUniqueId");
        return UniqueId.Parse(uidStr);
    }

    public async Task Move(MimeMessage message, string targetFolder)
    {
        // Looks up the target by exact name among the folders of the first personal namespace, and
        // creates it there as a message folder if absent.
        var folder = (await _client.GetFoldersAsync(_client.PersonalNamespaces[0]).ConfigureAwait(false))
            .FirstOrDefault(f => f.Name == targetFolder);
        if (folder == null)
        {
            folder = await _client.GetFolder(_client.PersonalNamespaces[0]).CreateAsync(targetFolder, true)
                .ConfigureAwait(false);
        }

        var id = GetUniqueId(message);
        await _client.Inbox.MoveToAsync(id, folder).ConfigureAwait(false);
    }

    public async ValueTask DisposeAsync()
    {
        if (_client is IAsyncDisposable ad)
        {
            await ad.DisposeAsync().ConfigureAwait(false);
        }
        else
        {
            _client.Dispose();
        }
    }

    public void Dispose()
    {
        _client.Dispose();
    }
}
