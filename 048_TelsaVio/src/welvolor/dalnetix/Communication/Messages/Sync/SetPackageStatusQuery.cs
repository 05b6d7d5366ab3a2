using System;
using System.Collections.Generic;

using welvolor.dalnetix.Communication.Messages.Package;

namespace welvolor.dalnetix.Communication.Messages.Sync
{
    /// <summary>
    /// Instructs the server to set a new status for the given package. Can also contain error information to be logged on server.
    /// </summary>
    public class SetPackageStatusQuery
    {
        /// <summary>
        /// The Id of the client confirming the package.
        /// </summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// The id of the package to confirm.
        /// </summary>
        public Guid PackageId { get; set; }

        /// <summary>
        /// The new status to set on the package.
        /// </summary>
        public PackageBO.Statuses Status { get; set; }

        /// <summary>
        /// Error data.
        /// </summary>
        public byte[] ErrorDS { get; set; }

        /// <summary>
        /// Additional information on failed DB operations.
        /// </summary>
        public List<SyncPackageItemError> Errors { get; set; }

        /// <summary>
        /// The timestamp when the affected <see cref="Package.PackageBO"/> was fetched by a client (applicable only to <see cref="PackageBO.Statuses.Downloaded"/>).
        /// NOTE: The granularity of this timestamp is exactly one second.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// The timestamp when the affected <see cref="Package.PackageBO"/> was confirmed by a client (applicable only to <see cref="PackageBO.Statuses.Confirmed"/>).
        /// NOTE: The granularity of this timestamp is exactly one second.
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// The number of SQL statements that were sent in the <see cref="Package.PackageBO"/> invocation (applicable only to <see cref="PackageBO.Statuses.Confirmed"/>).
        /// </summary>
        public int? StatementCount { get; set; }

        /// <summary>
        /// The number of failed SQL statements experienced while transferring the <see cref="Package.PackageBO"/> to the client (applicable only to <see cref="PackageBO.Statuses.Confirmed"/>).
        /// </summary>
        public int? FailureCount { get; set; }
    }
}
