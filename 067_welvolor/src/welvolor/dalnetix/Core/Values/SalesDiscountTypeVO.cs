/*
 * Type value for sales discounts. It reports the SalesDiscountType group and has a constructor
 * that presets Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class SalesDiscountTypeVO : TypeVO
    {
        public SalesDiscountTypeVO()
        {

        }

        public SalesDiscountTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.SalesDiscountType;
            }
        }
    }
}
