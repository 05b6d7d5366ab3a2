/*
 * Type value for print templates. It reports the PrintTemplateType group and has a constructor
 * that presets Id from a Guid.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class PrintTemplateTypeVO : TypeVO
    {
        public PrintTemplateTypeVO()
        {

        }

        public PrintTemplateTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.PrintTemplateType;
            }
        }
    }
}
