/*
 * Prepares Windows folders and files for the client. A folder can be created, marked for file
 * system encryption and given an ACL limited to Administrators plus the account the server
 * reports, or opened to Everyone. Both ACL paths go through SetAccess, which logs failures and
 * swallows them so setup continues. Downloads stream to disk through CopyWithProgressAsync and
 * return either the written filename or an error text, without throwing on an HTTP failure status.
 * IsRunningFrom checks whether either of two named processes runs from a given folder.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

static class FileService {
    static readonly ILogger Log = Serilog.Log.ForContext(typeof(FileService));
    /// <summary>
    /// One shared client with a two-hour timeout serves every download.
    /// </summary>
    static readonly HttpClient Http = new() { Timeout = TimeSpan.FromHours(2) };

    // https://learn.microsoft.com/windows/win32/api/winbase/nf-winbase-encryptfilew
    [DllImport("advapi32.dll", EntryPoint = "EncryptFile", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool EncryptFile(string filename);

    public static async Task SetDbFolderAsync(string path, LocalSqlServer server, CancellationToken cancellationToken) {
        Directory.CreateDirectory(path);

        // https://learn.microsoft.com/windows/desktop/FileIO/file-encryption#recovery-and-removal-policy
        if (!EncryptFile(path))
            Log.Information("Unable to encrypt {Folder}: {Error}", path, Marshal.GetLastWin32Error());

        // Administrators are always kept, and the server account is appended below.
        var sids = new List<SecurityIdentifier> {
            new(WellKnownSidType.BuiltinAdministratorsSid, null)
        };

        try {
            var account = await server.GetServiceAccountAsync(cancellationToken)
                              .ConfigureAwait(false);

            // The LocalSystem name maps directly to its well-known SID. Any other name goes
            // through NTAccount.Translate, which throws when the name can't be mapped, so the
            // catch logs it and the ACL stays unchanged.
            if (string.Equals(account, "LocalSystem", StringComparison.OrdinalIgnoreCase))
                sids.Add(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null));
            else
                sids.Add((SecurityIdentifier)new NTAccount(account).Translate(typeof(SecurityIdentifier)));

            SetAccess(path, sids);
        } catch (Exception e) {
            Log.Error(e, "Unable to add rights for the SQL server account");
        }
    }

    // https://learn.microsoft.com/sql/sql-server/install/configure-the-windows-service-account-and-permissions
    public static void AddEveryoneAccess(string path) =>
        SetAccess(
            path,
            [new SecurityIdentifier(WellKnownSidType.WorldSid, null)],
            false
        );

    /// <summary>
    /// Grants each principal inheritable FullControl. When exclusive, it also strips other explicit
    /// rules and turns off inheritance, so only the listed principals keep access.
    /// </summary>
    static void SetAccess(
        string path, IReadOnlyCollection<SecurityIdentifier> principals, bool exclusive = true
    ) {
        Log.Information("Configuring ACL for {Path}", path);

        try {
            var info = new DirectoryInfo(path);
            var security = info.GetAccessControl();
            // Only explicit rules are read, not inherited ones, with identities as SIDs so they
            // compare directly with the principals.
            var rules = security.GetAccessRules(true, false, typeof(SecurityIdentifier))
                .Cast<FileSystemAccessRule>().ToList();

            // A rule survives only if it is a full Allow for a listed principal. For example, a
            // Read rule for Administrators or any rule for Users is removed.
            if (exclusive)
                foreach (var rule in rules.Where(r =>
                             !IsFullAllow(r) || principals.All(p => !r.IdentityReference.Equals(p))
                         ))
                    security.RemoveAccessRule(rule);

            // Checking against the original rule list avoids adding a second full Allow rule for a
            // principal that already has one.
            foreach (var principal in principals)
                if (!rules.Any(r => r.IdentityReference.Equals(principal) && IsFullAllow(r)))
                    security.AddAccessRule(new(
                        principal, FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None, AccessControlType.Allow
                    ));

            // Protecting the ACL without copying inherited rules drops every inherited entry, so
            // the folder relies only on the explicit rules.
            if (exclusive)
                security.SetAccessRuleProtection(true, false);
            info.SetAccessControl(security);
        } catch (Exception e) {
            Log.Error(e, "Can't set rights for directory {Directory}", path);
        }
    }

    /// <summary>
    /// A failed response yields its body, trimmed of whitespace and quotes, or the reason phrase
    /// when the body is blank.
    /// </summary>
    public static async Task<(string? Filename, string? Error)> DownloadAsync(
        string url, string filename, IProgress<int> progress, CancellationToken cancellationToken
    ) {
        using var response = await Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                                 .ConfigureAwait(false);

        if (!response.IsSuccessStatusCode) {
            var error = await response.Content.ReadAsStringAsync(cancellationToken)
                            .ConfigureAwait(false);
            return (null, string.IsNullOrWhiteSpace(error) ? response.ReasonPhrase : error.Trim().Trim('"'));
        }

        // Only the extension of the server's suggested filename is used. For example, "setup.zip"
        // turns a requested "pkg.exe" into "pkg.zip".
        var extension = Path.GetExtension(response.Content.Headers.ContentDisposition?.FileName?.Trim('"'));
        if (!string.IsNullOrEmpty(extension) && extension != Path.GetExtension(filename))
            filename = Path.ChangeExtension(filename, extension);

        await using var data = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        await CopyWithProgressAsync(
                data, response.Content.Headers.ContentLength, filename, progress, cancellationToken
            )
            .ConfigureAwait(false);

        return (filename, null);
    }

    public static async Task CopyWithProgressAsync(
        Stream source, long? size, string destination, IProgress<int>? progress,
        CancellationToken cancellationToken
    ) {
        // File.Create overwrites any existing file at the destination.
        await using var target = File.Create(destination);

        var buffer = new byte[80 * 1024];
        long total = 0;
        int read;
        while ((read = await source.ReadAsync(buffer, cancellationToken).ConfigureAwait(false)) > 0) {
            await target.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
            total += read;
            // A null or zero length compares false, so no progress is reported. For example, 40960
            // of 81920 bytes reports 50.
            if (size > 0)
                progress?.Report((int)(100d * total / size.Value));
        }
    }

    public static bool IsRunningFrom(string folder) {
        foreach (var p in Process.GetProcessesByName("welvolor.dalnetix.Client.Win")
                     .Concat(Process.GetProcessesByName("welvolor.dalnetix.Client.Win.Loader"))
                ) {
            try {
                // A process whose main module can't be read is logged at debug level and skipped.
                if (p.MainModule?.FileName.StartsWith(folder, StringComparison.OrdinalIgnoreCase) ?? false)
                    return true;
            } catch (Exception e) {
                Log.Debug(e, "Unable to check {Process}", p.Id);
            } finally {
                // Each Process is disposed whether it matched, failed or was skipped.
                p.Dispose();
            }
        }

        return false;
    }

    /// <summary>
    /// Requires every FullControl bit and an Allow type, so Deny rules never count.
    /// </summary>
    static bool IsFullAllow(FileSystemAccessRule rule) =>
        (rule.FileSystemRights & FileSystemRights.FullControl) == FileSystemRights.FullControl &&
        rule.AccessControlType == AccessControlType.Allow;
}
