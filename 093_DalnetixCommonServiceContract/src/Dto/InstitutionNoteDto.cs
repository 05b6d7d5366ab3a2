/*
 * A note that also carries the institution it belongs to.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class InstitutionNoteDto : NoteDto
    {
        public InstitutionDto Institution { get; set; }
    }
}
