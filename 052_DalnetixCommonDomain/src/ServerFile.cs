using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Record of a file kept in the server's file repository; the content itself lies in the storage under the record's id.
    /// </summary>
    [Serializable]
    public class ServerFile : BaseObject
    {
        public virtual string Filename { get; set; }
        public virtual string Extension { get; set; }
        public virtual string Manifest { get; set; }
        public virtual int? Size { get; set; }
        public virtual string Checksum { get; set; }
    }
}
