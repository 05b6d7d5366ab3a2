/*
 * Type value for G2N discount states. Overriding Group places every instance in
 * TypeGroup.G2NDiscountStateType, whichever constructor created it.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.G2NDiscount
{
    public class G2NDiscountStateTypeVO : TypeVO
    {
        public G2NDiscountStateTypeVO()
        {
        }

        public G2NDiscountStateTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.G2NDiscountStateType;
            }
        }
    }
}
