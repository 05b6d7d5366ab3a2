/*
 * Product business object built on the generic BaseBO. Before the base save, it gives a product
 * that is not yet stored a SalesDataId. Static helpers pass product list queries to the ProductDO
 * singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ProductBO : BaseBO<ProductVO, ProductDO>
    {
        public ProductBO() : base()
        { }

        public ProductBO(ProductVO pVO) : base(pVO)
        {}

        /// <summary>
        /// Find is called with a fresh ProductVO holding only the Id, so Values is not overwritten.
        /// Only when no stored product has that Id is the next SalesDataId assigned, so existing
        /// products keep their number.
        /// </summary>
        public override bool Save(UserVO pChangeUser)
        {
            if (!Data.Sql.ProductDO.Instance.Find (new ProductVO (Values.Id)))
            {
                Values.SalesDataId = Data.Sql.ProductDO.Instance.getNextSalesDataProductID();
            }
            return base.Save(pChangeUser);
        }

        public static List<ProductVO> listNameAndID()
        {
            return Data.Sql.ProductDO.Instance.listNameAndID();
        }

        /// <summary>
        /// The single-filter overloads pass null for the other filter into the two-argument List
        /// query.
        /// </summary>
        public static List<ProductVO> list(ProductBrandVO pBrand)
        {
            return list(pBrand, null);
        }
        public static List<ProductVO> list(ProductTypeVO pType)
        {
            return list(null, pType);
        }
        public static List<ProductVO> list(ProductBrandVO pBrand, ProductTypeVO pType)
        {
            return Data.Sql.ProductDO.Instance.List(pBrand, pType);
        }

        public static List<ProductVO> ListActive()
        {
            return Data.Sql.ProductDO.Instance.ListActive();
        }

    }
}
