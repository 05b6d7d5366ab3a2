using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments;

namespace dalnetix.Client.Presentation.Update;

/// <summary>Local cache of downloaded bundles, one file per version.</summary>
public sealed class BundleCache
{
    private readonly string _folder;
    private readonly HttpClient _http;

    public BundleCache(string folder, HttpClient http)
    {
        _folder = folder;
        _http = http;
    }

    private const string FilePrefix = "InceptionCRM_";

    /// <summary>
    /// The version string goes into the name verbatim; targets with equal Version share one file.
    /// </summary>
    public string FileFor(UpdateChannelInfo target) =>
        Path.Combine(_folder, FilePrefix + target.Version + ".msixbundle");

    /// <summary>Path of a complete cached bundle — <c>null</c> when there is nothing usable
    /// (never downloaded, partial, or size mismatch).</summary>
    public string Find(UpdateChannelInfo target)
    {
        var path = FileFor(target);
        // Only the length is checked here, not the SHA-256, so a file of the right size counts as
        // complete.
        return File.Exists(path) && new FileInfo(path).Length == target.Size ? path : null;
    }

    /// <summary>Removes every cached file except <c>keep</c> (and its in-flight partial), so the
    /// cache holds at most one published build rather than growing by however many distinct
    /// versions have ever been downloaded. Best-effort: a file that is still open is simply
    /// skipped and removed on a later prune.</summary>
    public void Prune(UpdateChannelInfo keep)
    {
        if (!Directory.Exists(_folder)) return;
        // With a null keep, keepFile is null and the filter passes every file, so the whole folder
        // is emptied.
        var keepFile = keep == null ? null : FileFor(keep);
        foreach (var file in Directory.EnumerateFiles(_folder)
                     .Where(p => keepFile == null ||
                                 (!p.Equals(keepFile, StringComparison.OrdinalIgnoreCase) &&
                                  !p.Equals(keepFile + ".partial", StringComparison.OrdinalIgnoreCase))))
        {
            // Every file in the folder is a candidate, not only ones carrying FilePrefix, so the
            // folder must hold nothing else worth keeping.
            try { File.Delete(file); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    /// <summary>Resumes, verifies and (on success) leaves the bundle cached; returns its path.</summary>
    public Task<string> DownloadAsync(UpdateChannelInfo target, IProgress<double> progress,
        CancellationToken cancellationToken)
    {
        // Sweep old bundles BEFORE the download: a download leaves a .partial behind if the
        // install is declined or the process exits, and that partial must outlive any later
        // prune so the next attempt resumes where the last one stopped. Sweeping first frees
        // the space for this download and still removes the previous version's partial.
        Directory.CreateDirectory(_folder);
        Prune(target);
        return ResumableDownload.DownloadAsync(_http, target.Url, FileFor(target), target.Size, "SHA256",
            target.Sha256, progress, cancellationToken);
    }
}
