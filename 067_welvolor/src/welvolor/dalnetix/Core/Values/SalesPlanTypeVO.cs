/*
 * Type value for sales plans. It reports the SalesPlanType group and has a constructor that
 * presets Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class SalesPlanTypeVO : TypeVO
    {
        public SalesPlanTypeVO()
        {

        }

        public SalesPlanTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.SalesPlanType;
            }
        }
    }
}
