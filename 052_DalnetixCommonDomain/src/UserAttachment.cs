/*
 * Attachment owned by the user in UserId, with an optional type id; its constructor sets type
 * number 173 after the base one runs.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserAttachment : Attachment
    {
        public UserAttachment() : base()
        {
            this.BeTypeNumber = 173;
        }

        public virtual Guid UserId { get; set; }
        public virtual Guid? AttachmentTypeId { get; set; }
    }
}
