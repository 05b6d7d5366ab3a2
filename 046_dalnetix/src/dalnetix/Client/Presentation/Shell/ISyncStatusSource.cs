/*
 * Supplies sync status both as a cancellable async query and as a synchronous local snapshot. It
 * raises SynchronizationFinished after a sync, and SyncState grades the outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace dalnetix.Client.Presentation.Shell
{
    public interface ISyncStatusSource
    {
        Task<SyncStatusSnapshot> GetStatusAsync(CancellationToken cancellationToken);

        SyncStatusSnapshot GetLocalStatus();

        event EventHandler SynchronizationFinished;
    }

    public enum SyncState
    {
        Unknown,
        Ok,
        Warning,
        Error,
    }
}
