/*
 * Defines one bonus boundary of a G2N template, pairing a minimum percentage and a minimum amount
 * with the bonus that applies.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NTemplateBoundary : BaseObject
    {
        public G2NTemplateBoundary()
        {
            // Only the parameterless constructor sets BeTypeNumber; the Guid constructor sets only
            // the Id.
            BeTypeNumber = 674;
        }

        public G2NTemplateBoundary(Guid id)
        {
            Id = id;
        }

        public virtual G2NTemplate Template { get; set; }

        public virtual decimal MinPercentage { get; set; }

        public virtual decimal MinAmount { get; set; }

        public virtual decimal Bonus { get; set; }
    }
}
