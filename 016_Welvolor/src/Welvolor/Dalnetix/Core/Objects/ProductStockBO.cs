/*
 * Binds ProductStockVO to ProductStockDO through BaseBO, with constructors only and no behaviour
 * of its own.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class ProductStockBO : BaseBO<ProductStockVO, ProductStockDO>
    {
        public ProductStockBO()
        {
        }

        public ProductStockBO(ProductStockVO pVO) : base(pVO)
        {}
    }
}
