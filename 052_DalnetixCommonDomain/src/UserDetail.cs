/*
 * Extra per-user data such as card, plate and personal numbers, a start date and an optional photo
 * id; the constructor sets type number 94.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserDetail : Core.Domain.BaseObject
    {
        public UserDetail() : base()
        {
            BeTypeNumber = 94;
        }

        public virtual User User { get; set; }
        public virtual string CardNumber { get; set; }
        public virtual string CarNumberPlate { get; set; }
        public virtual string PersonalNo { get; set; }

        public virtual DateTime? StartDate { get; set; }

        public virtual Guid? PhotoId { get; set; }
    }
}
