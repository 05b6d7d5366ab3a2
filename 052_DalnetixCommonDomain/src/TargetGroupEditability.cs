/*
 * Links a user to a DfItem with an optional From and To date; the constructor sets type number
 * 3805.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class TargetGroupEditability : Core.Domain.BusinessEntity
    {
        public TargetGroupEditability()
        {
            this.BeTypeNumber = 3805;
        }

        public virtual User User { get; set; }
        public virtual DfItem DfItem { get; set; }
        public virtual DateTime? From { get; set; }
        public virtual DateTime? To { get; set; }
    }
}
