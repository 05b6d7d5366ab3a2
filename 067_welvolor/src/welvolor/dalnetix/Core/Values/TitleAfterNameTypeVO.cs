/*
 * Type value for titles written after a name. It reports the TitleAfterName group and has a
 * constructor that presets Id from a Guid.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class TitleAfterNameTypeVO : TypeVO
    {
        public TitleAfterNameTypeVO()
        {

        }

        public TitleAfterNameTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.TitleAfterName;
            }
        }
    }
}
