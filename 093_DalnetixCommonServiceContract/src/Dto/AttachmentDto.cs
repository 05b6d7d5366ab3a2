/*
 * Carries one attachment's metadata, optional raw bytes and add/change audit fields. A static
 * helper maps a file extension to an AttachmentType category.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AttachmentDto : ObjectWithIdDto
    {
        public AttachmentDto()
        {
            
        }
        public Guid? BinaryDataId { get; set; }
        public string Name { get; set; }
        public AttachmentType Type { get; set; }
        public byte[] Data { get; set; }
        public AttachmentStatus Status { get; set; }
        public string FileName { get; set; }
        public DateTime? Updated { get; set; }
        public DateTime? Added { get; set; }
        public string Changeuser { get; set; }
        public string Adduser { get; set; }

        /// <summary>
        /// Matching ignores case because the extension is lowered with ToLowerInvariant, so ".DOCX"
        /// becomes ".docx" and yields Doc. The leading dot is required: "docx" and unlisted types
        /// such as ".tif" fall through to Unknown. A null ext throws NullReferenceException before
        /// the switch is reached.
        /// </summary>
        public static AttachmentType GetAttachmentType(string ext)
        {
            switch (ext.ToLowerInvariant())
            {
                case ".doc":
                case ".dot":
                case ".docx":
                case ".docm":
                case ".dotx":
                case ".dotm":
                case ".pages":
                    return AttachmentType.Doc;

                case ".xls":
                case ".xlt":
                case ".xlm":
                case ".xlsx":
                case ".xlsm":
                case ".xltx":
                case ".xltm":
                case ".xlsb":
                case ".xla":
                case ".xlam":
                case ".xll":
                case ".xlw":
                case ".numbers":
                    return AttachmentType.Excel;

                case ".ppt":
                case ".pps":
                case ".pptx":
                case ".pptm":
                case ".potx":
                case ".potm":
                case ".ppam":
                case ".ppsx":
                case ".ppsm":
                case ".sldx":
                case ".sldm":
                case ".key":
                    return AttachmentType.PowerPoint;

                case ".odt":
                case ".ods":
                case ".odp":
                    return AttachmentType.OpenOffice;

                // ".rar" and ".7z" map to the same Zip category as ".zip". Callers cannot tell
                // these archive formats apart from the returned type alone.
                case ".zip":
                case ".rar":
                case ".7z":
                    return AttachmentType.Zip;

                case ".jpg":
                case ".png":
                case ".bmp":
                case ".jpeg":
                case ".gif":
                    return AttachmentType.Image;
                case ".pdf":
                    return AttachmentType.Pdf;

                case ".mp4":
                case ".mov":
                    return AttachmentType.Video;

                // Any extension not listed above, including an empty string, ends up here.
                default:
                    return AttachmentType.Unknown;
            }
        }
    }
}
