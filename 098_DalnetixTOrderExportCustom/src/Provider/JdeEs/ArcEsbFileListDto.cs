/*
 * Defines the JSON shapes used by the remote file API: a list wrapper whose Value array holds file
 * records, and the file record itself with its four key fields, content bytes and metadata.
 */
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    using System.Text.Json.Serialization;

    class ArcEsbFileListDto
    {
        /// <summary>
        /// Holds the records from a list response; GetFiles filters them before fetching each one.
        /// </summary>
        public List<ArcEsbFileDto> Value { get; set; }
    }
    public class ArcEsbFileDto
    {
        public string MessageId { get; set; }
        /// <summary>
        /// System.Text.Json reads and writes this array as a base64 string.
        /// </summary>
        public byte[] Content { get; set; }
        public string Subfolder { get; set; }
        public string FilePath { get; set; }
        public string PortId { get; set; }
        public string Filename { get; set; }
        public int FileSize { get; set; }
        public string Folder { get; set; }
        public DateTimeOffset TimeCreated { get; set; }
        public string ConnectorId { get; set; }
    }
}
