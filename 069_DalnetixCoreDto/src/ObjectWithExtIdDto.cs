/*
 * Extends the id-based object with three optional external identifier strings.
 */
namespace Dalnetix.Core.Dto
{
    public class ObjectWithExtIdDto : ObjectWithIdDto
    {
        public virtual string Idno1 { get; set; }
        public virtual string Idno2 { get; set; }
        public virtual string Idno3 { get; set; }
    }
}
