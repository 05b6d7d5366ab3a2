/*
 * Type value for titles written before a name. It reports the TitleBeforeName group and has a
 * constructor that presets Id from a Guid.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class TitleBeforeNameTypeVO : TypeVO
    {
        public TitleBeforeNameTypeVO()
        {

        }

        public TitleBeforeNameTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.TitleBeforeName;
            }
        }
    }
}
