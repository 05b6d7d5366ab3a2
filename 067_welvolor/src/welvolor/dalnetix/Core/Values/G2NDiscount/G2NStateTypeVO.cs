/*
 * Type value for G2N states. Overriding Group places every instance in TypeGroup.G2NState,
 * whichever constructor created it.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.G2NDiscount
{
    public class G2NStateTypeVO : TypeVO
    {
        public G2NStateTypeVO()
        {
        }

        public G2NStateTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.G2NState;
            }
        }
    }
}
