/*
 * Attachment file kinds and attachment change states; Unknown is the zero default only in
 * AttachmentStatus.
 */
namespace Dalnetix.Common.Service.Contract.Dto;

public enum AttachmentType
{
    Doc,
    Pdf,
    PowerPoint,
    OpenOffice,
    Zip,
    Excel,
    Image,
    Video,
    Unknown
}

public enum AttachmentStatus
{
    Unknown,
    New,
    Updated,
    Deleted,
    Renamed
}
