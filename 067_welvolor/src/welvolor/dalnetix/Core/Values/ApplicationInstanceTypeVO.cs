/*
 * TypeVO subclass whose Group is fixed to ApplicationInstanceType; both constructors only forward
 * to the base constructors, the second passing a given Guid id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ApplicationInstanceTypeVO : TypeVO
    {
        public ApplicationInstanceTypeVO() : base()
        {

        }

        public ApplicationInstanceTypeVO(Guid pId) : base(pId)
        {

        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ApplicationInstanceType; }
        }
    }
}
