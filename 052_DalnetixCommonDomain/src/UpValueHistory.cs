/*
 * Snapshot of an UpValue with the same fields declared flat instead of inherited, so a field added
 * to UpValue or UpValueBase has no counterpart here until added by hand; the constructor sets type
 * number 143.
 */
using System;

namespace Dalnetix.Common.Domain
{
    public class UpValueHistory : Core.Domain.BaseObject
    {
        public UpValueHistory() : base(){
            this.BeTypeNumber = 143;
        }
        public virtual UpItem Item { get; set; }
        public virtual User Owner { get; set; }
        public virtual Guid? Data { get; set; }
        public virtual string Note { get; set; }
        public virtual string Value { get; set; }

        public virtual Guid? CarId { get; set; }
        public virtual Period Period { get; set; }
        public virtual Guid? EventId { get; set; }
        public virtual Guid? EventAttendeeId { get; set; }
        public virtual Product Product { get; set; }
        public virtual Guid? G2NDiscountId { get; set; }

        /// <summary>
        /// Non-nullable Guid, so it holds Guid.Empty until set.
        /// </summary>
        public virtual Guid UpValueId { get; set; }
    }
}
