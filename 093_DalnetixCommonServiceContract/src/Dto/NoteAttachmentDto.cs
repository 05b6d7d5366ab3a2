/*
 * An attachment tied to a note through NoteId.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class NoteAttachmentDto : AttachmentDto
    {
        public System.Guid NoteId { get; set; }
    }
}
