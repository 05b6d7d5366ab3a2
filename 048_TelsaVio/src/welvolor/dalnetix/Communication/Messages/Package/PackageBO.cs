using System;
using System.Collections.Generic;

using TelsaVio.Communication.Synchronization;
using TelsaVio.Config;

namespace welvolor.dalnetix.Communication.Messages.Package
{
    /// <summary>
    /// </summary>
    public class PackageBO
    {
        /// <summary>
        /// </summary>
        public enum Statuses : byte
        {
            /// <summary>
            /// The record on server was just created and the packgage is not yet generated (data in it not written).
            /// </summary>
            Created = 1, // when server creates Package record

            /// <summary>
            /// The client has prepared and uploaded the actual data of this package.
            /// </summary>
            Generated = 2, // when FillPackageData() finishes

            /// <summary>
            /// The client has retreived the actual data of this packaged and reconstructed the data tables.
            /// </summary>
            Downloaded = 3, // when client sends back confirmation that package is downloaded

            /// <summary>
            /// The client has successfully uploaded the data and changed their own statuses to (should be) Confirmed.
            /// </summary>
            Confirmed = 4, // when client sends back confirmation that package is expanded and ready to use

            /// <summary>
            /// The package could not be uploaded to the server due to an error in the client.
            /// </summary>
            ConfirmedWithError = 5, // when client sends back confirmation that there was errors confirming package expand operation

            /// <summary>
            /// Status can not be determined.
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// The package's data is no longer current (a newer package replaces it).
            /// </summary>
            NotActual = 6
        }

        /// <summary> </summary>
        public const string EmergencyPackageTypeKey = "EMERGENCY";

        /// <summary> </summary>
        public const string ManagementPackageTypeKey = "MANAGEMENT";

        /// <summary>
        /// </summary>
        public static string DownloadedPackagesPath
        {
            // Built by plain concatenation, so the result ends in a backslash and callers can
            // append a file name directly. If SyncScriptsFolder already ends with a separator the
            // path holds a doubled backslash. The separator is hard-coded as a backslash, not
            // taken from the platform.
            get { return DataCFG.SyncScriptsFolder + "\\Packages\\"; }
        }

        /// <summary>
        /// </summary>
        public static string ConfirmedPackagesPath
        {
            // Sibling of DownloadedPackagesPath under the same SyncScriptsFolder root, so both
            // folders stay together. The value is recomputed on every read, so a change to
            // DataCFG.SyncScriptsFolder takes effect at once. As above, the trailing backslash
            // lets callers append a file name.
            get { return DataCFG.SyncScriptsFolder + "\\Confirmed\\"; }
        }

        /// <summary>
        /// </summary>
        public List<PackagePartBO> Parts { get; set; }

        /// <summary>
        /// Identifies the file containing data <see cref="PackageBO"/> has been created for.
        /// </summary>
        public string PackagePartsIDs { get; set; }

        /// <summary>
        /// Identifies the states of the files that contain <see cref="PackageBO.Statuses"/> of the <see cref="PackagePartBO"/> objects (encoded in binary).
        /// </summary>
        public string PackagePartsStatuses { get; set; }

        /// <summary>
        /// Identifies the file states.
        /// </summary>
        public string PackagePartsChecksums { get; set; }

        /// <summary> </summary>
        public Guid Id { get; set; }

        /// <summary> </summary>
        public Guid ClientId { get; set; }

        /// <summary> </summary>
        public Statuses Status { get; set; }

        /// <summary>Number of SQL statements.</summary>
        public int RecordsCount { get; set; }

        /// <summary>Total data length in KB (zipped & transport encoded)</summary>
        public int Size { get; set; }

        /// <summary>
        /// Sequence of a client's transmission.
        /// </summary>
        public int SeqNo { get; set; }

        /// <summary>Date when the bo was created and added to the the database.</summary>
        public DateTime DateCreated { get; set; }

        /// <summary>Date when the package file is generated (zipped and saved to db).
        /// Applicable only to <see cref="Statuses.Generated"/>.
        /// </summary>
        public DateTime DateGenerated { get; set; }

        /// <summary>We determine this from the client when the Generated packages are being delivered.
        /// Applicable only to <see cref="Statuses.Downloaded"/>.
        /// </summary>
        public DateTime DateDownloaded { get; set; }

        /// <summary>We determine this from the client when the Downloaded packages are confirmed.
        /// Applicable only to <see cref="Statuses.Confirmed"/>.
        /// </summary>
        public DateTime DateConfirmed { get; set; }

        /// <summary>
        /// Server date when package was requested in client local time.
        /// </summary>
        public DateTime DateRequested { get; set; }

        /// <summary>
        /// Server date when package was requested in server UTC time.
        /// </summary>
        public DateTime DateRequestedUTC { get; set; }

        /// <summary>Latest timestamp of the committed change that is included in this package.</summary>
        public DateTime MaxLastChangeProcessed { get; set; }

        /// <summary>Latest pk of the committed change that is included in this package.</summary>
        public long MaxIdProcessed { get; set; }

        /// <summary>The name of the host from where the package request came.</summary>
        public string RequestHost { get; set; }

        /// <summary>Maybe will be used someday: 'Normal', 'Full', 'Emergency'</summary>
        public string Type { get; set; }

        /// <summary>The database version which this package provides data for.</summary>
        public string DbVersion { get; set; } = "";

        /// <summary>Actual data values are looked up (effected user).</summary>
        public string LoginName { get; set; }
    }
}
