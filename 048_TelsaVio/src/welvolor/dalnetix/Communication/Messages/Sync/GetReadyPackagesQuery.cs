using System;

namespace welvolor.dalnetix.Communication.Messages.Sync
{
    /// <summary>
    /// Retrieves packages presently available to a client with the specified ID.
    /// </summary>
    public class GetReadyPackagesQuery
    {
        /// <summary>
        /// The client asking for the packages.
        /// </summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// Client's current SQL data version number.
        /// Use zero in case of initial installation.
        /// </summary>
        public int ClientDbVersion { get; set; }

        /// <summary>
        /// Force creation of a package for the specified client.
        /// </summary>
        public bool CreateRequested { get; set; }

        /// <summary>
        /// The user for whom the client wants to retrieve the actual data.
        /// Can be null.
        /// </summary>
        public Guid? ImpersonatedUserId { get; set; }
    }
}
