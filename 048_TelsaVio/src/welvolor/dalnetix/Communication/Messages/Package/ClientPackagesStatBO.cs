using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Communication.Messages.Package
{
    /// <summary>
    /// </summary>
    public class ClientPackagesStatBO
    {
        /// <summary>
        /// </summary>
        public int PackagesCount { get; set; }

        /// <summary>Total number of records</summary>
        public int RecordsCount { get; set; }

        /// <summary>  </summary>
        public int ClientDbVersion { get; set; }

        /// <summary>Total number of all chunks of all packages</summary>
        public int PartsCount { get; set; }

        /// <summary>Total data length in KB (zipped & transport encoded) of all chunks of all packages</summary>
        public int Size { get; set; }

        /// <summary></summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// lis of packages ready on server for transfer to mobile client
        /// </summary>
        public List<PackageBO> ClientReadyPackages { get; set; }

        /// <summary>
        /// Disable synchronization logic for effected device (i.e. used by Supervisors when collecting data)
        /// </summary>
        public bool SyncDisabled { get; set; }
    }
}
