using System.ComponentModel;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http.Json;
using System.Text;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// Progress reported by the setup program's progress pipe.
/// </summary>
public readonly record struct SqlSetupProgress(int Percent, string Phase, string? Detail);

public sealed record SqlSetupResult(int? ExitCode, string? Message)
{
    /// <summary>
    /// 3010 (SETUP_REBOOT_REQUIRED_NOT_INITIATED): the installation itself is complete.
    /// </summary>
    public bool Succeeded => ExitCode is 0 or 3010;

    public bool RestartRequired => ExitCode == 3010;
}

/// <summary>
/// Downloads the setup runner listed by the release feed and runs it.
/// </summary>
public static class SqlSetupBootstrapper
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SqlSetupBootstrapper));
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromMinutes(10) };

    public const string ExeName = "InceptionCRM.SqlSetup.exe";

    public static string FeedUrl { get; set; } = "https://downloads.example/winclient/";

    public static async Task<SqlSetupRelease> GetReleaseAsync(CancellationToken cancellationToken)
    {
        Uri url = new(new Uri(FeedUrl.TrimEnd('/') + "/"), "sql/latest.json");

        SqlSetupRelease? release = await Http.GetFromJsonAsync<SqlSetupRelease>(url, cancellationToken)
            .ConfigureAwait(false);

        if (release?.IsValid != true)
            throw new InvalidDataException($"{url} is not a valid SQL setup release");

        return release;
    }

    public static Task<string> EnsureAsync(
        string folder,
        SqlSetupRelease release,
        IProgress<double>? progress = null,
        CancellationToken cancellationToken = default)
    {
        string file = Path.Combine(folder, release.Version, ExeName);

        return ResumableDownload.DownloadAsync(
            Http,
            release.Url,
            file,
            release.Size,
            "SHA256",
            release.Sha256,
            progress,
            cancellationToken);
    }

    /// <summary>
    /// Downloads the feed's runner and every media package for <paramref name="mode"/>, and removes the
    /// folders of other versions from the same folder.
    /// </summary>
    public static async Task<string> PrefetchAsync(
        string folder,
        SqlSetupRelease release,
        SqlSetupMode mode,
        IProgress<double>? progress,
        CancellationToken cancellationToken)
    {
        string target = Path.Combine(folder, release.Version);

        if (Directory.Exists(folder))
        {
            // Every other subfolder of the staging folder is removed, so only the current
            // version's runner and media stay on disk.
            foreach (string directory in Directory.EnumerateDirectories(folder)
                .Where(d => !string.Equals(d, target, StringComparison.OrdinalIgnoreCase)))
            {
                TryDelete(directory);
            }
        }

        List<SqlSetupPackage> packages = release.PackagesFor(mode).ToList();

        // The runner and every package share one 0..1 scale weighted by byte size; with a 2 MB
        // runner and 98 MB of media, the runner covers the first 0.02 and each package the next
        // slice after it.
        double total = release.Size + packages.Sum(p => p.Size);
        double done = 0;

        // Each call reserves the next slice of the total, so calls must come in download order:
        // runner first, then packages in list order.
        IProgress<double> Share(long size)
        {
            double start = done;
            done += size;

            // Reports go straight to the caller, so every download's progress lands in the single
            // range it was given.
            return new SynchronousProgress(p => progress?.Report((start + p * size) / total));
        }

        await EnsureAsync(folder, release, Share(release.Size), cancellationToken).ConfigureAwait(false);

        foreach (SqlSetupPackage package in packages)
        {
            await ResumableDownload.DownloadAsync(
                Http,
                package.Url,
                Path.Combine(target, package.FileName),
                package.Size,
                "MD5",
                package.Md5,
                Share(package.Size),
                cancellationToken).ConfigureAwait(false);
        }

        return target;
    }

    /// <summary>
    /// Removes the staging folder, both the downloaded media and the runner.
    /// </summary>
    public static void Clear(string folder) => TryDelete(folder);

    private sealed class SynchronousProgress : IProgress<double>
    {
        private readonly Action<double> report;

        public SynchronousProgress(Action<double> report) => this.report = report;

        public void Report(double value) => report(value);
    }

    /// <summary>
    /// Runs the downloaded setup program elevated, in a separate process, and reads its progress
    /// through the named pipe passed as <c>--progress &lt;pipe&gt;</c>, which carries
    /// <c>PROGRESS</c>/<c>RESULT</c> lines and over which the <c>SAPWD</c> secret is sent.
    ///
    /// The user has to accept the UAC prompt for <paramref name="exe"/> before the elevated process
    /// is able to connect, hence the timeout on waiting for the pipe connection.
    /// </summary>
    public static async Task<SqlSetupResult> RunAsync(
        string exe,
        SqlSetupMode mode,
        string? source,
        string saPassword,
        Action<SqlSetupProgress>? progress,
        CancellationToken cancellationToken)
    {
        string pipeName = "InceptionCRM.SqlSetup." + Guid.NewGuid().ToString("N");

        await using NamedPipeServerStream pipe = new(
            pipeName,
            PipeDirection.InOut,
            maxNumberOfServerInstances: 1,
            PipeTransmissionMode.Byte,
            PipeOptions.Asynchronous);

        // Gives "install", "upgrade" or "patch" as the setup program's first argument.
        string arguments = mode.ToString().ToLowerInvariant() + " --progress " + pipeName;

        if (!string.IsNullOrEmpty(source))
            arguments += " --source \"" + source.TrimEnd('\\') + "\"";

        using Process elevated = new();

        try
        {
            elevated.StartInfo = new ProcessStartInfo(exe, arguments)
            {
                UseShellExecute = true,
                Verb = "runas",
                WindowStyle = ProcessWindowStyle.Hidden
            };

            if (!elevated.Start())
                return new SqlSetupResult(null, null);
        }
        catch (Win32Exception ex) when (ex.NativeErrorCode == 1223)
        {
            return new SqlSetupResult(null, null);
        }

        string? message = null;
        int? exitCode = null;

        try
        {
            using CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            // Bounds only the wait for the elevated process to connect, which includes the time
            // the user takes to accept the UAC prompt.
            linked.CancelAfter(TimeSpan.FromMinutes(1));

            Task connected = pipe.WaitForConnectionAsync(linked.Token);

            // If the process fails before ever connecting (SmartScreen, policy, ...), don't hang
            // for the whole timeout.
            Task first = await Task.WhenAny(connected, elevated.WaitForExitAsync(linked.Token)).ConfigureAwait(false);

            // The process exited or the minute ran out before connecting; cancelling makes the
            // await below throw instead of waiting.
            if (!ReferenceEquals(connected, first))
                linked.Cancel();

            await connected.ConfigureAwait(false);

            // The password goes over the pipe, base64-encoded; an empty line when there is none.
            string secrets = string.IsNullOrEmpty(saPassword)
                ? "\n"
                : "SAPWD " + Convert.ToBase64String(Encoding.UTF8.GetBytes(saPassword)) + "\n";

            var bytes = Encoding.UTF8.GetBytes(secrets);
            await pipe.WriteAsync(bytes, cancellationToken).ConfigureAwait(false);
            await pipe.FlushAsync(cancellationToken).ConfigureAwait(false);

            using StreamReader reader = new(pipe, Encoding.UTF8, detectEncodingFromByteOrderMarks: false, bufferSize: 1024, leaveOpen: true);

            string? line;

            // Ends when the setup program closes its end of the pipe; unrecognised lines are
            // ignored.
            while ((line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false)) != null)
            {
                if (TryParseProgress(line, out SqlSetupProgress update))
                {
                    progress?.Invoke(update);
                }
                else if (line.StartsWith("RESULT ", StringComparison.Ordinal))
                {
                    // "RESULT 3010 reboot needed" gives exit code 3010 and message "reboot
                    // needed"; a non-numeric code leaves it null.
                    string[] result = line.Split(' ', 3);

                    exitCode = int.TryParse(result[1], out int value) ? value : null;
                    message = result.Length > 2 ? result[2] : null;

                    Log.Information("SQL Server setup: {Result}", line);
                }
            }
        }
        catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            Log.Warning("The SQL Server setup did not connect to its progress pipe");
        }

        await elevated.WaitForExitAsync(cancellationToken).ConfigureAwait(false);

        // A RESULT line takes precedence over the process exit code.
        return new SqlSetupResult(exitCode ?? elevated.ExitCode, message);
    }

    /// <summary>
    /// Parses a <c>PROGRESS &lt;percent&gt; &lt;phase&gt; [detail]</c> line;
    /// the detail is the remainder of the line.
    /// </summary>
    public static bool TryParseProgress(string? line, out SqlSetupProgress progress)
    {
        progress = default;

        if (line == null || !line.StartsWith("PROGRESS ", StringComparison.Ordinal))
            return false;

        // At most four parts, so spaces inside the detail are kept; "PROGRESS 150 Install a b"
        // yields 100, "Install", "a b".
        string[] parts = line.Split(' ', 4);

        if (parts.Length < 3 || !int.TryParse(parts[1], out int percent))
            return false;

        progress = new SqlSetupProgress(
            Math.Clamp(percent, 0, 100),
            parts[2],
            parts.Length > 3 ? parts[3] : null);

        return true;
    }

    private static void TryDelete(string folder)
    {
        try
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, recursive: true);
        }
        catch (Exception ex)
        {
            Log.Debug(ex, "Unable to delete {Folder}", folder);
        }
    }
}
