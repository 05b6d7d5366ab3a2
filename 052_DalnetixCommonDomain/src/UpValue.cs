/*
 * Value of an UpItem that can be tied to a car, period, event, attendee, product or discount; it
 * inherits type number 142 from UpValueBase.
 */
using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UpValue : UpValueBase
    {
        public virtual Guid? CarId { get; set; }
        public virtual Period Period { get; set; }
        public virtual Guid? EventId { get; set; }
        public virtual Guid? EventAttendeeId { get; set; }
        public virtual Product Product { get; set; }
        public virtual Guid? G2NDiscountId { get; set; }
        public UpValue()
        {
        }
    }
}
