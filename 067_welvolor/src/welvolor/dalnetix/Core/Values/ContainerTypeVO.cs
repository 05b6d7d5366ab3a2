/*
 * TypeVO subclass fixed to the ContainerType group; the Guid constructor sets Id after the
 * implicit base constructor runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ContainerTypeVO : TypeVO
    {
        public ContainerTypeVO()
        {
        }

        public ContainerTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ContainerType; }
        }
    }


}
