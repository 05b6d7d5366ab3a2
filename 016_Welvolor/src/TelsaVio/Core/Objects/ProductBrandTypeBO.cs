/*
 * Wraps a ProductBrandTypeVO and lists product brand types through the TypeBO base, which selects
 * entries by type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class ProductBrandTypeBO : TypeBO, IBusinessObject
    {
        private ProductBrandTypeVO _vo=new ProductBrandTypeVO();


        public ProductBrandTypeBO()
        {
        }


        public ProductBrandTypeVO Values
        {
            set
            {
                _vo=value; 
            }
            get
            {
                return _vo;
            }
        }



        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }


        /// <summary>
        /// Delegates to the TypeBO getList overload with the ProductBrands group.
        /// </summary>
        public ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.ProductBrands);
        }

    }
}
