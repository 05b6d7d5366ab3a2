/*
 * Wraps a ProductTypeVO and lists product types through the TypeBO base, which selects entries by
 * type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class ProductTypeBO : TypeBO, IBusinessObject
    {
        private ProductTypeVO _vo=new ProductTypeVO();


        public ProductTypeBO()
        {
        }


        public ProductTypeVO Values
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
        /// Delegates to the TypeBO getList overload with the Products group.
        /// </summary>
        public ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.Products);
        }

    }
}
