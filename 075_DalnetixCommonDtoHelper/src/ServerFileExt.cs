/*
 * Builds FileDto instances from two different stored file shapes, each filling a different subset
 * of the DTO's fields.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class ServerFileExt
    {
        public static FileDto CreateDto(this ServerFile per)
        {
            return new FileDto()
            {
                Id = per.Id,
                Filename = per.Filename,
                Manifest = per.Manifest,
                Checksum = per.Checksum,
                Extension = per.Extension
            };
        }

        /// <summary>
        /// Only id, file name and the add and change dates are copied; manifest, checksum and
        /// extension keep their defaults.
        /// </summary>
        public static FileDto CreateDto(this BinaryData db)
        {
            return new FileDto()
            {
                Id = db.Id,
                Filename = db.FileName,
                CreateDate = db.Adddate,
                ChangeDate = db.Changedate
            };
        }
    }
}
