/*
 * TypeVO subclass fixed to the HomePageLayoutWindowType group; the Guid constructor sets Id after
 * the parameterless base constructor runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPLayoutWindowTypeVO : TypeVO
    {
        public HPLayoutWindowTypeVO()
            : base()
        {

        }

        public HPLayoutWindowTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.HomePageLayoutWindowType; }
        }
    }
}
