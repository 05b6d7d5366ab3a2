/*
 * Type value for product categories. It reports the ProductCategory group and has a constructor
 * that presets Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductCategoryTypeVO : TypeVO
    {
        public ProductCategoryTypeVO()
        {

        }

        public ProductCategoryTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TelsaVio.Core.Values.TypeVO.TypeGroup.ProductCategory;
            }
        }
    }
}
