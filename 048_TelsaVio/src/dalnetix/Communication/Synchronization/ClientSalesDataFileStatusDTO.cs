using System;

using welvolor.dalnetix.Communication.Messages.Package;

namespace dalnetix.Communication.Synchronization
{
    /// <summary>
    /// Respresents the status of the given sales data file from the server processing viewpoint.
    /// </summary>
    [Serializable]
    public class ClientSalesDataFileStatusDTO
    {
        /// <summary>
        /// Identifies the client whose file status we represent.
        /// </summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// Identifies the file itself.
        /// Note, that we do not use file DB ID (like in <see cref="ClientSalesDataFileDTO.Id"/>) for identifications,
        /// rather than file's identifier sent by the client itself.
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// Represents current file status from the server processing viewpoint.
        /// </summary>
        public PackageBO.Statuses Status { get; set; }

        /// <summary>
        /// Potential error message (filled when file status is 'Failed'.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
