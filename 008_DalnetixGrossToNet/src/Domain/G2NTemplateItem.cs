/*
 * Gives one product of a G2N template a price and two pairs of maximum bonus and minimum margin
 * values.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NTemplateItem : BaseObject
    {
        public G2NTemplateItem()
        {
            BeTypeNumber = 671;
        }

        public G2NTemplateItem(Guid id)
        {
            Id = id;
        }

        public virtual G2NTemplate Template { get; set; }

        public virtual Dalnetix.Common.Domain.Product Product { get; set; }

        public virtual decimal Price { get; set; }

        /// <summary>
        /// The two pairs, MaxBonus1/MinMargin1 and MaxBonus2/MinMargin2, are separate decimal
        /// fields; nothing here enforces any relation between them.
        /// </summary>
        public virtual decimal MaxBonus1 { get; set; }

        public virtual decimal MinMargin1 { get; set; }

        public virtual decimal MaxBonus2 { get; set; }

        public virtual decimal MinMargin2 { get; set; }
    }
}
