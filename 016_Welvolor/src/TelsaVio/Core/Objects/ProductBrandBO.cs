/*
 * Product brand business object built on the generic BaseBO, plus a static query for brands.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ProductBrandBO : BaseBO<ProductBrandVO, ProductBrandDO>
    {
        public ProductBrandBO() : base()
        { }

        public ProductBrandBO(ProductBrandVO pVO) : base(pVO)
        {}

        /// <summary>
        /// Calls ListNonEmpty on the generic ProductBrandDO singleton.
        /// </summary>
        public static List<ProductBrandVO> ListNonEmpty()
        {
            return BaseDOgeneric<Data.Sql.ProductBrandDO, TelsaVio.Core.Values.ProductBrandVO>.Instance.ListNonEmpty();
        }
    }
}
