/*
 * Type value object whose Group always reports TypeGroup.SearchConfig; the Guid constructor only
 * assigns the inherited Id, and the parameterless one sets nothing.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
    public class SearchConfigTypeVO : TypeVO
    {
        public SearchConfigTypeVO()
        {
        }

        public SearchConfigTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TypeGroup.SearchConfig;
            }
        }
    }
}
