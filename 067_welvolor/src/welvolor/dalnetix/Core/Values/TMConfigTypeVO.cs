/*
 * Type value in the TmConfig group. It has a parameterless constructor and one that presets Id
 * from a Guid.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class TMConfigTypeVO : TypeVO
    {
        public TMConfigTypeVO()
        {

        }

        public TMConfigTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.TmConfig;
            }
        }
    }
}
