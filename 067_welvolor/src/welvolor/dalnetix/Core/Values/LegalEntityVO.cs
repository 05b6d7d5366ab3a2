/*
 * Type value belonging to the LegalEntity group, with a Clone that copies the base fields plus the
 * key and name.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class LegalEntityVO : TypeVO
    {
        public LegalEntityVO() : base()
        {
        }

        public LegalEntityVO(Guid pId)
        {
            base.Id = pId;
        }

        /// <summary>
        /// Skupina typu
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.LegalEntity; }
        }

        /// <summary>
        /// base.Clone(clone) runs first; TypeKey and TypeName are then set explicitly, so the clone
        /// holds this instance's values whatever the base call copied.
        /// </summary>
        public LegalEntityVO Clone()
        {
            var clone = new LegalEntityVO();
            base.Clone(clone);

            clone.TypeKey = TypeKey;
            clone.TypeName = TypeName;

            return clone;
        }
    }
}
