/*
 * TypeVO subclass fixed to the DistributorType group; the Guid constructor sets Id after the
 * implicit base constructor runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class DistributorTypeVO : TypeVO
    {
        public DistributorTypeVO()
        {
        }

        public DistributorTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.DistributorType; }
        }
    }


}
