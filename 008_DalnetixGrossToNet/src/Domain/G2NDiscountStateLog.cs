/*
 * Records that a G2N discount entered a given state at a given date, linking the discount to a
 * DramerexType state value.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountStateLog : BaseObject
    {
        public G2NDiscountStateLog()
        {
            // Only this constructor sets BeTypeNumber; the Guid constructor below leaves it at the
            // base default.
            BeTypeNumber = 682;
        }

        public G2NDiscountStateLog(System.Guid id)
        {
            Id = id;
        }

        public virtual G2NDiscount Discount { get; set; }

        public virtual Common.Domain.DramerexType State { get; set; }

        public virtual DateTime Date { get; set; }

    }
}
