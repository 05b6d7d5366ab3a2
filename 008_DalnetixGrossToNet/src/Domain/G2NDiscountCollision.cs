/*
 * Stores two discount item ids, labelled live and dead, with a DeactivatedDate; it does not
 * implement IChangeLogObject, so it yields no change-log entries.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountCollision:BaseObject
    {
        public G2NDiscountCollision()
        {
            BeTypeNumber = 687;
        }

        public G2NDiscountCollision(Guid id)
        {
            this.Id = id;
        }

        public virtual Guid DiscountItemIdLive { get; set; }
        public virtual Guid DiscountItemIdDead { get; set; }
        public virtual DateTime DeactivatedDate { get; set; }
    }
}
