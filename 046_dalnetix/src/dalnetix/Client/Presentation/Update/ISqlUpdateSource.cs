/*
 * Checks whether a SQL setup release needs a setup mode, with null possible, fetches the release,
 * and prefetches it for a chosen mode with progress. The prefetch yields a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Client.Win.Environments;

namespace dalnetix.Client.Presentation.Update
{
    public interface ISqlUpdateSource
    {
        bool CanOffer { get; }

        Task<SqlSetupMode?> NeededAsync(SqlSetupRelease release, CancellationToken cancellationToken);

        Task<SqlSetupRelease> GetReleaseAsync(CancellationToken cancellationToken);

        Task<string> PrefetchAsync(SqlSetupRelease release, SqlSetupMode mode, IProgress<double> progress, CancellationToken cancellationToken);
    }

    public enum SqlUpdateState
    {
        Idle,
        Downloading,
        Ready,
    }
}
