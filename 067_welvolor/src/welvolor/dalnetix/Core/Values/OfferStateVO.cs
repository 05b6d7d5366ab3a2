/*
 * Type value whose Group is always TypeGroup.OfferState; it adds no members beyond TypeVO, so it
 * only tags the type's group.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class OfferStateVO : TypeVO
    {
        public OfferStateVO()
            : base()
        {
        }

        public OfferStateVO(Guid pId)
        {
            base.Id = pId;
        }

        /// <summary>
        /// Skupina typu
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.OfferState; }
        }

    }
}
