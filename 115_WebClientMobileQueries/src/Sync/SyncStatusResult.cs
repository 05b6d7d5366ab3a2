/*
 * An OwnPending flag and a nullable SyncedTo date.
 */
using System;

namespace WebClient.Mobile.Queries.Sync
{
    public class SyncStatusResult
    {
        public bool OwnPending { get; set; }
        public DateTime? SyncedTo { get; set; }
    }
}
