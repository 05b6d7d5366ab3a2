/*
 * Attachment subtype with type number 179 that holds a reference to a Note.
 */
namespace Dalnetix.Common.Domain
{
    [global::System.Serializable]
    public class NoteAttachment : Attachment
    {
        public NoteAttachment() : base()
        {
            BeTypeNumber = 179;
        }

        public virtual Note Note { get; set; }
    }
}
