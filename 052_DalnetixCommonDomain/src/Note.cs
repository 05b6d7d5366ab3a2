/*
 * Note entity with type number 70. It holds a caption, the text in plain and RTF forms, an owner
 * User, a related Object001 with nullable type numbers, a note type, an identifier, an editability
 * flag, and a sent date and recipient.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Note : BusinessEntity
    {
        public Note() : base()
        {
            this.BeTypeNumber = 70;
        }
       
        public virtual string Caption { get; set; }
        public virtual string TextPlain { get; set; }
        public virtual string TextRtf { get; set; }
        public virtual User Owner { get; set; }
        public virtual Object001 RelObject2 { get; set; }

        public virtual int? RefObjectType { get; set; }
        public virtual Int32? RelObject1Type { get; set; }
        public virtual Int32? RelObject2Type { get; set; }
        public virtual DramerexType NoteType { get; set; }
        public virtual string IdNo1 { get; set; }
        public virtual bool IsEditable { get; set; }
        public virtual DateTime SentDate { get; set; }
        public virtual string SentTo { get; set; }
    }
}
