/*
 * A note that also carries the person it belongs to.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonNoteDto : NoteDto
    {
        public PersonSimpleDto Person { get; set; }
    }
}
