using System;

using welvolor.dalnetix.Communication.Messages.Package;

namespace dalnetix.Communication.Synchronization
{
    /// <summary>
    /// Represents client data uploaded to the server at a glance.
    /// </summary>
    [Serializable]
    public class ClientSalesDataOverviewDTO
    {
        /// <summary>
        /// Start of the coverage period.
        /// </summary>
        public DateTime DateFrom { get; set; }

        /// <summary>
        /// End of the coverage period.
        /// </summary>
        public DateTime DateTo { get; set; }

        /// <summary>
        /// Geounit identifier in textual form, if it was uploaded with the file.
        /// </summary>
        public string GeounitName { get; set; }

        /// <summary>
        /// Current processing status.
        /// </summary>
        public PackageBO.Statuses Status { get; set; }
    }
}
