/*
 * Maps the server state that a check found to a setup mode and wraps one bootstrapper step in an
 * environment operation. When the operation runs, the step finds a bootstrapper next to its source
 * folder or fetches one into the cache, and then runs it. While it runs, the step scales the
 * bootstrapper's progress into its own range and turns the reported phases into captions. The step
 * fails when the run gives no exit code, needs a restart or does not succeed, and on failure it
 * offers the setup summary log when one can be found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments.Resources;
using Seltevan.Common.Utils;
using Serilog;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// Installs SQL Server and upgrades one that is already there.
/// </summary>
public static class SqlServerSetup
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SqlServerSetup));

    /// <summary>
    /// The cache of the downloaded installer, under <see cref="PackageInfo.LocalDataRoot"/> by default.
    /// </summary>
    public static string CacheFolder { get; set; } = Path.Combine(PackageInfo.LocalDataRoot, "Cache", "sql");

    /// <summary>
    /// Decides which action to take against a server whose state the check has found.
    /// </summary>
    public static SqlSetupMode ModeFor(SqlServerState state) => state switch
    {
        SqlServerState.Install => SqlSetupMode.Install,
        SqlServerState.MajorUpgrade => SqlSetupMode.Upgrade,
        _ => SqlSetupMode.Patch,
    };

    /// <summary>
    /// The files that the action for the given state needs.
    /// </summary>
    public static IReadOnlyList<string> RequiredFiles(SqlServerState state) => SqlSetupMedia.RequiredFiles(ModeFor(state));

    /// <summary>
    /// Whether the current user belongs to the local Administrators.
    /// </summary>
    public static bool IsAdministrator
    {
        get
        {
            try
            {
                using WindowsIdentity identity = WindowsIdentity.GetCurrent();
                var admins = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
                // When Groups is null the comparison yields null, and null == true is false, so a
                // missing group list counts as not an administrator.
                return identity.Groups?.Any(g => g.Equals(admins)) == true;
            }
            catch (Exception e)
            {
                Log.Warning(e, "Unable to check the Administrators membership");
                // Any failure to read the identity is reported as not an administrator rather than
                // passed on to the caller.
                return false;
            }
        }
    }

    /// <summary>
    /// Creates the operation that installs or upgrades the server, from the local folder when one is given and otherwise from the
    /// prefetched one.
    /// </summary>
    public static EnvironmentOperation CreateOperation(SqlServerState state, string localFolder = null, string prefetched = null)
    {
        SqlSetupMode mode = ModeFor(state);
        string name = state == SqlServerState.Install
            ? EnvironmentTexts.InstallingSqlServer : EnvironmentTexts.UpgradingSqlServer;
        // A local folder wins over the prefetched one; when both are null the source is null, so
        // FindOrDownloadAsync downloads a bootstrapper and the bootstrapper receives a null
        // source.
        var step = new BootstrapperStep(name, mode, localFolder ?? prefetched);
        return new EnvironmentOperation(name, [step], null);
    }

    private sealed class BootstrapperStep(string name, SqlSetupMode mode, string source) : EnvironmentStep(name, 10)
    {
        public override async Task<bool> RunAsync(EnvironmentOperationContext context, CancellationToken cancellationToken)
        {
            string bootstrapper = await FindOrDownloadAsync(cancellationToken).ConfigureAwait(false);

            // The first 5 percent cover finding or downloading the bootstrapper, and the remaining
            // 95 are left for the setup run.
            Progress = 5;
            SqlSetupResult result = await SqlSetupBootstrapper.RunAsync(
                bootstrapper, mode, source, LocalSqlServer.InstallSaPassword,
                progress =>
                {
                    // Scales the bootstrapper's percentage into the range 5 to 100, for example a
                    // Percent of 40 gives 5 + 40 * 95 / 100 = 43.
                    Progress = 5 + progress.Percent * 95 / 100;
                    Detail = Describe(progress);
                }, cancellationToken).ConfigureAwait(false);

            // A run without an exit code has no result to show, so the step fails without offering
            // the log.
            if (result.ExitCode is null) return false;

            // The restart case is checked before success, so a run that needs a restart always
            // fails the step, whether or not it succeeded.
            if (result.RestartRequired)
            {
                if (await context.Ui.ConfirmAsync(EnvironmentTexts.SqlInstallationRestartRequired).ConfigureAwait(false))
                {
                    // The arguments restart the machine at once, and the restart happens only
                    // after the user confirms.
                    Process.Start(new ProcessStartInfo("shutdown.exe", "-r -t 0")
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                    });
                }
                return false;
            }

            if (!result.Succeeded)
            {
                await ShowSetupLogAsync(context.Ui, result).ConfigureAwait(false);
                return false;
            }

            Progress = 100;
            return true;
        }

        // A bootstrapper that came with the installation runs against the media that did too.
        private async Task<string> FindOrDownloadAsync(CancellationToken cancellationToken)
        {
            // A null source gives no local path, which sends the lookup straight to the download.
            string local = source is { } folder ? Path.Combine(folder, "InceptionCRM.SqlSetup.exe") : null;
            if (local is not null && File.Exists(local)) return local;

            // Asks the service for the current release and lets EnsureAsync place its bootstrapper
            // under CacheFolder.
            SqlSetupRelease release = await SqlSetupBootstrapper.GetReleaseAsync(cancellationToken).ConfigureAwait(false);
            return await SqlSetupBootstrapper.EnsureAsync(SqlServerSetup.CacheFolder, release,
                cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        // Known phases get a caption of their own; any other detail is shown as the bootstrapper reports it.
        private string Describe(SqlSetupProgress progress)
        {
            string phase = progress.Phase switch
            {
                "download" => EnvironmentTexts.SqlSetupDownloading,
                "verify" => EnvironmentTexts.VerifyChecksum,
                "extract" => EnvironmentTexts.SqlSetupExtracting,
                "setup" => mode == SqlSetupMode.Install ? EnvironmentTexts.InstallingSqlServer : EnvironmentTexts.UpgradingSqlServer,
                "patch" => EnvironmentTexts.UpgradingSqlServer,
                _ => null,
            };
            return phase is null ? progress.Detail
                : string.IsNullOrEmpty(progress.Detail) ? phase : phase + ": " + progress.Detail;
        }

        private static async Task ShowSetupLogAsync(IEnvironmentInteraction ui, SqlSetupResult result)
        {
            try
            {
                string summary = SetupSummaryFile();
                // The confirmation is shown only when a summary file exists, and its text uses the
                // result message or, when there is none, the exit code.
                bool addPressed = summary is not null && await ui.ConfirmAsync(string.Format(
                    EnvironmentTexts.ErrPrereqInstallFailed, result.Message ?? result.ExitCode.ToString())).ConfigureAwait(false);
                if (addPressed)
                {
                    Process.Start(new ProcessStartInfo("notepad.exe", $"\"{summary}\"") { UseShellExecute = true });
                    return;
                }
                // When a summary exists but the user declines, nothing more is shown, so the plain
                // message appears only when no summary was found.
                if (summary is null)
                {
                    await ui.ShowMessageAsync(result.Message
                        ?? string.Format(EnvironmentTexts.ErrPrereqInstallFailedCode, result.ExitCode), true).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Any failure while finding or opening the log falls back to a message that
                // carries only the exit code.
                Log.Error(e, "Unable to show the SQL Server setup log");
                await ui.ShowMessageAsync(string.Format(
                    EnvironmentTexts.ErrPrereqInstallFailedCode, result.ExitCode), true).ConfigureAwait(false);
            }
        }

        // The summary of the latest setup run, or the newest one kept in a dated folder.
        private static string SetupSummaryFile()
        {
            // The version folder is the major version followed by a zero, so a major version of 16
            // gives the folder 160.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                "Microsoft SQL Server", $"{SqlSetupMedia.MajorVersion}0", "Setup Bootstrap", "Log");
            string latest = Path.Combine(folder, "Summary.txt");
            if (File.Exists(latest)) return latest;
            if (!Directory.Exists(folder)) return null;

            // The subfolders are sorted by name in descending order, and the first Summary*.txt in
            // that order is returned, or null when none of them has one.
            return Directory.GetDirectories(folder).OrderByDescending(d => d)
                .SelectMany(d => Directory.GetFiles(d, "Summary*.txt")).FirstOrDefault();
        }
    }
}
