/*
 * Decides whether the local named instance needs a SQL Server install or patch, and hands fetching
 * the release and prefetching its setup files to the bootstrapper. NeededAsync connects first.
 * Only a reachable instance has its build compared. Corrupted or Busy give null, so nothing is
 * offered.
 */
using System.Runtime.InteropServices;
using Dalnetix.Client.Win.Environments;

namespace dalnetix.Client.Presentation.Update;

/// <summary>
/// The SQL Server instance on this computer.
/// </summary>
public sealed class LocalSqlUpdateSource : ISqlUpdateSource
{
    /// <summary>
    /// Offered only to an administrator on an x64 operating system.
    /// </summary>
    public bool CanOffer => SqlServerSetup.IsAdministrator
                            && RuntimeInformation.OSArchitecture == Architecture.X64;

    public async Task<SqlSetupMode?> NeededAsync(SqlSetupRelease release, CancellationToken cancellationToken)
    {
        var server = new LocalSqlServer(".\\DALNETIX");
        switch (await server.ConnectAsync(cancellationToken).ConfigureAwait(false))
        {
            case SqlServerState.Install:
                return SqlSetupMode.Install;
            case SqlServerState.Corrupted:
            case SqlServerState.Busy:
                return null;
            default:
                // Left alone when it has at least the release's minimum build, or a build from 1105 to 1999.
                var build = await server.GetBuildAsync(cancellationToken).ConfigureAwait(false);
                // Example: with MinBuild 3000 the bar becomes 4025. Build 4000 gets Patch, while
                // 1500 or 4100 get null.
                var newer = build >= Math.Max(release.MinBuild, 4025)
                            || (build >= 1105 && build < 2000);
                return newer ? null : SqlSetupMode.Patch;
        }
    }

    public Task<SqlSetupRelease> GetReleaseAsync(CancellationToken cancellationToken)
        => SqlSetupBootstrapper.GetReleaseAsync(cancellationToken);

    /// <summary>
    /// Setup files go into the shared setup cache folder.
    /// </summary>
    public Task<string> PrefetchAsync(SqlSetupRelease release, SqlSetupMode mode, IProgress<double> progress,
        CancellationToken cancellationToken)
        => SqlSetupBootstrapper.PrefetchAsync(SqlServerSetup.CacheFolder, release, mode, progress, cancellationToken);
}
