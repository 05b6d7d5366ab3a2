using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// Downloads a file, resumes a transfer that was interrupted and verifies the result against a hash.
/// </summary>
public static class ResumableDownload
{
    /// <summary>
    /// Returns the file either from the cache or from the download server. If a file of the expected size is already there the request
    /// is not sent at all, and otherwise the download continues from the last byte that was written.
    /// </summary>
    public static async Task<string> DownloadAsync(
        HttpClient http, string url, string file, long size, string hashAlgorithm, string expectedHash,
        IProgress<double> progress, CancellationToken cancellationToken)
    {
        // A cached file is accepted on its size alone; its hash is not checked again here.
        if (File.Exists(file) && new FileInfo(file).Length == size)
        {
            progress?.Report(1.0);
            return file;
        }

        Directory.CreateDirectory(Path.GetDirectoryName(file)!);

        string partial = file + ".partial";
        // The length of the partial file is the offset to resume from, so a missing one starts at
        // byte zero.
        long offset = File.Exists(partial) ? new FileInfo(partial).Length : 0;

        // A partial download longer than the expected size cannot be resumed and is discarded.
        if (offset > size)
        {
            File.Delete(partial);
            offset = 0;
        }

        if (offset < size)
        {
            // The returned offset is the number of bytes now in the partial file, which may differ
            // from the requested one when the server restarted from the beginning.
            offset = await FetchAsync(http, url, partial, offset, size, progress, cancellationToken).ConfigureAwait(false);
        }

        if (offset < size)
        {
            throw new IOException($"The download of {Path.GetFileName(file)} stopped at {offset} of {size} bytes");
        }
        if (offset > size)
        {
            File.Delete(partial);
            throw new InvalidDataException($"The download of {Path.GetFileName(file)} has more than the expected {size} bytes");
        }

        // The hash is taken over the partial file before it is moved, so a file under the final
        // name has always passed the check.
        string hash = await HashAsync(partial, hashAlgorithm, cancellationToken).ConfigureAwait(false);
        if (!hash.Equals(expectedHash, StringComparison.OrdinalIgnoreCase))
        {
            File.Delete(partial);
            throw new InvalidDataException($"The download of {Path.GetFileName(file)} has {hashAlgorithm} {hash}, expected {expectedHash}");
        }

        // Overwrites any cached file of the wrong size left under the final name.
        File.Move(partial, file, true);
        progress?.Report(1.0);
        return file;
    }

    // A link that delivers no bytes for a minute is treated as dead even though no exception was raised, so that the installation
    // does not wait for it forever.
    private static readonly TimeSpan StallTimeout = TimeSpan.FromMinutes(1);

    private static async Task<long> FetchAsync(
        HttpClient http, string url, string partial, long offset, long size, IProgress<double> progress, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        if (offset > 0)
        {
            // An open range asks for everything from the offset to the end, for example
            // "bytes=4096-".
            request.Headers.Range = new RangeHeaderValue(offset, null);
        }

        using var response = await http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        // Only a 200 after a range request means a restart; a 206 keeps the offset and appends.
        if (offset > 0 && response.StatusCode == HttpStatusCode.OK)
        {
            // The server ignored the range instead of honouring it and sends the whole file again.
            offset = 0;
        }
        else if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
        {
            // The partial file cannot be resumed, so it is removed and the next attempt starts over.
            File.Delete(partial);
            throw new InvalidDataException($"The host refused to resume the download of {url}");
        }
        // Any other failure status throws here, and the partial file is kept for a later attempt.
        response.EnsureSuccessStatusCode();

        await using var output = new FileStream(partial,
            offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, BufferSize, true);
        await using var input = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);

        var buffer = new byte[BufferSize];
        int lastReport = -1;

        // A linked source is needed so that a download that stalled can be cancelled on its own without cancelling the whole installation.
        using var stall = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        while (true)
        {
            // The timer is reset before every read, so the minute counts from the last data
            // received, not from the start.
            stall.CancelAfter(StallTimeout);
            int read;
            try
            {
                read = await input.ReadAsync(buffer, stall.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                throw new TimeoutException($"The download of {url} stalled at {offset} bytes");
            }

            if (read == 0)
            {
                break;
            }

            await output.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
            offset += read;

            if (offset > size)
            {
                // The server sends more bytes than expected; the caller discards the file.
                break;
            }

            // Progress is reported only when the tenth of a percent changes, so there are at most a thousand reports.
            int percent = (int)(offset * 1000L / size);
            if (percent != lastReport)
            {
                lastReport = percent;
                progress?.Report((double)offset / size);
            }
        }

        return offset;
    }

    private static async Task<string> HashAsync(string file, string algorithm, CancellationToken cancellationToken)
    {
        await using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read, BufferSize, true);
        // Any name other than MD5 falls back to SHA-256.
        byte[] hash = string.Equals(algorithm, "MD5", StringComparison.OrdinalIgnoreCase)
            ? await MD5.HashDataAsync(stream, cancellationToken).ConfigureAwait(false)
            : await SHA256.HashDataAsync(stream, cancellationToken).ConfigureAwait(false);
        // Lower-case hex, while the comparison with the expected hash ignores case.
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    private const int BufferSize = 81920;
}
