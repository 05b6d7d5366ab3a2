/*
 * A stored file with name, dates, size, manifest, checksum, MIME type and extension. It also
 * carries the optional raw content in Data and a storage reference as an ordered key-name pair.
 * Dates, size and related entity are nullable, so they may be left unset.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class FileDto : ObjectWithIdDto
    {
        public virtual string Filename { get; set; }
        public virtual DateTime? CreateDate { get; set; }
        public virtual DateTime? ChangeDate { get; set; }
        /// <summary>
        /// Size is an int?, so it cannot hold a value above int.MaxValue bytes.
        /// </summary>
        public virtual int? Size { get; set; }
        public virtual string Manifest { get; set; }
        public virtual string Checksum { get; set; }
        public virtual string Mimetype { get; set; }
        public virtual string Extension { get; set; }
        public virtual Guid? RelatedEntityId { get; set; }
        public virtual byte[] Data { get; set; }
        public virtual OrderedKeyNameDto Storage { get; set; } 
    }
}
