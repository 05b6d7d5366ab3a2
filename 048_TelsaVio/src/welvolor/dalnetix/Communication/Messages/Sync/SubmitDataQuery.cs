using System;

namespace welvolor.dalnetix.Communication.Messages.Sync
{
    /// <summary>
    /// </summary>
    public class SubmitDataQuery
    {
        /// <summary> </summary>
        public string BeType { get; set; }

        /// <summary>
        /// The one-based sequence number of this data chunk. The total chunk count is in <see cref="ChunkTotal"/>
        /// </summary>
        public int ChunkNo { get; set; }

        /// <summary>
        /// The total number of data chunks to send. This is needed to identify the set of chunks belonging to one set of data.
        /// </summary>
        public int ChunkTotal { get; set; }

        /// <summary>
        /// A unique identifier to identify all data chunks.  
        /// </summary>
        public Guid SyncId { get; set; }

        /// <summary> </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// The user for whom the client wants to retrieve the actual data.
        /// Can be null.
        /// </summary>
        public Guid? ImpersonatedUserId { get; set; }
    }
}
