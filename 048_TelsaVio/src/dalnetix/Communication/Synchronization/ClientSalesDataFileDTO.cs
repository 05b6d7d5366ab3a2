using System;
using System.Collections.Generic;

namespace dalnetix.Communication.Synchronization
{
    /// <summary>
    /// The basic OMS entity for file containing client/sales data that are being transferred to the server.
    /// </summary>
    [Serializable]
    public class ClientSalesDataFileDTO
    {
        /// <summary>
        /// Client provided identifier to track relevant progress late on.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Collection describing the time and geo-scope of this file.
        /// </summary>
        public List<ClientSalesDataFileRelationDTO> Relations { get; set; }

        /// <summary>
        /// Compressed data containing sales data.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Size of the uncompressed file.
        /// </summary>
        public int Size { get; set; }
    }

    /// <summary>
    /// Represents association of sales data file to the (time and geo) scope it represents.
    /// </summary>
    public class ClientSalesDataFileRelationDTO
    {
        /// <summary>
        /// Identifies the beginning of time period that sales data represents.
        /// </summary>
        public DateTime DateFrom { get; set; }

        /// <summary>
        /// Identifies the end of time period that sales data represent.
        /// </summary>
        public DateTime DateTo { get; set; }

        /// <summary>
        /// Identifies the scope of sales data represented.
        /// </summary>
        public Guid GeounitId { get; set; }
    }
}
