/*
 * Links an org unit to a DfItem with optional EditableFrom and EditableTo dates; the constructor
 * sets type number 3804.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class TargetGroupOrgUnit : Core.Domain.BusinessEntity
    {
        public TargetGroupOrgUnit()
        {
            this.BeTypeNumber = 3804;
        }

        public virtual OrgUnit OUnit { get; set; }
        public virtual DfItem DfItem { get; set; }
        public virtual DateTime? EditableFrom { get; set; }
        public virtual DateTime? EditableTo { get; set; }
    }
}
