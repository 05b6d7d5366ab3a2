using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Minimum stock rows; only constructors are added to BaseBO.
    /// </summary>
    public class ProductStockMinBO : BaseBO<ProductStockMinVO, ProductStockMinDO>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStockMinBO"/> class.
        /// </summary>
        public ProductStockMinBO()
        { }
        public ProductStockMinBO(ProductStockMinVO pVO) : base(pVO)
        {}

    }
}
