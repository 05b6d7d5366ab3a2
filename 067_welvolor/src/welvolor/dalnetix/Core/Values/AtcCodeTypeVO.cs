/*
 * TypeVO subclass fixed to the AtcCode group.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class AtcCodeTypeVO : TypeVO
    {
        public AtcCodeTypeVO()
        {
        }

        /// <summary>
        /// Sets Id directly after the implicit base constructor runs rather than passing it to a
        /// base overload.
        /// </summary>
        public AtcCodeTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.AtcCode; }
        }
    }


}
