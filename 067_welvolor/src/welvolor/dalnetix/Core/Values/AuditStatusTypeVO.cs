/*
 * TypeVO subclass fixed to the AuditStatusType group that maps its TypeKey to and from an
 * AuditStatusType enum.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class AuditStatusTypeVO : TypeVO
    {
        public AuditStatusTypeVO()
            : base()
        {

        }

        public AuditStatusTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.AuditStatusType; }
        }

        public AuditStatusType Type
        {
            // There is no fallback here: a null, empty or unknown TypeKey makes Enum.Parse throw
            // out of this getter.
            get { return (AuditStatusType)Enum.Parse(typeof(AuditStatusType), TypeKey); }
            set { TypeKey = value.ToString(); }
        }
    }
}
