/*
 * Holds a text comment on a discount with its author and date; it has no change log, and CreateDto
 * maps its Owner to an id-only user DTO.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountComment : BaseObject
    {
        public G2NDiscountComment()
        {
            BeTypeNumber = 684;
        }

        public G2NDiscountComment(Guid id)
        {
            this.Id = id;
        }

        public virtual G2NDiscount Discount { get; set; }
        public virtual User Owner { get; set; }
        public virtual string Text { get; set; }
        public virtual DateTime Date { get; set; }
    }
}
