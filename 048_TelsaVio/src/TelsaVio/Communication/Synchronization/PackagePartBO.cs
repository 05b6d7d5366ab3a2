using System;

namespace TelsaVio.Communication.Synchronization
{
    /// <summary>
    /// Represents an individual chunk of a <see cref="welvolor.dalnetix.Communication.Messages.Package.PackageBO"/> as tracked by the client that currently inspects it.
    /// </summary>
    public class PackagePartBO
    {
        /// <summary />
        public enum PartStatuses : byte
        {
            /// <summary>
            /// This package part refers to a recently generated <see cref="welvolor.dalnetix.Communication.Messages.Package.PackageBO"/>.
            /// </summary>
            Generated = 1,

            /// <summary>
            /// This package part refers to a previously <see cref="PartStatuses.Generated"/> <see cref="welvolor.dalnetix.Communication.Messages.Package.PackageBO"/> has now been downloaded.
            /// </summary>
            Downloaded = 2,

            /// <summary>
            /// State of the <see cref="welvolor.dalnetix.Communication.Messages.Package.PackageBO"/> part could not be determined.
            /// </summary>
            Unknown = 0
        }

        /// <summary>Required by serialization.</summary>
        public PackagePartBO()
        {
        }

        /// <summary></summary>
        /// <param name="id"></param>
        public PackagePartBO(Guid id)
        {
            // Only the identifier is set here. PartData, Checksum and Size keep their defaults
            // (null, null, 0), and Status starts as PartStatuses.Unknown because that member has
            // value 0. Callers must fill the rest before the part is of use.
            PackagePartID = id;
        }

        /// <summary></summary>
        public byte[] PartData { get; set; }

        /// <summary></summary>
        public string Checksum { get; set; }

        /// <summary></summary>
        public PartStatuses Status { get; set; }

        /// <summary>
        /// </summary>
        public int Size { get; set; }

        /// <summary> </summary>
        public Guid PackagePartID { get; set; }
    }
}
