/*
 * Type value for G2N discount types. Overriding Group places every instance in
 * TypeGroup.G2NDiscountType, whichever constructor created it.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.G2NDiscount
{
    public class G2NDiscountTypeVO : TypeVO
    {
        public G2NDiscountTypeVO()
        {
        }

        public G2NDiscountTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.G2NDiscountType;
            }
        }
    }
}
