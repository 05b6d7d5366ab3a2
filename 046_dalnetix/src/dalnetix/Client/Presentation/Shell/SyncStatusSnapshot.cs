using System;

namespace dalnetix.Client.Presentation.Shell
{
    /// <summary>
    /// Result of a synchronization status query: up to when data is synchronized (UTC) and
    /// whether the own cashier has pending work.
    /// </summary>
    public sealed record SyncStatusSnapshot(DateTime? SyncedToUtc, bool OwnPending = false);
}
