/*
 * Binds ProductGeoUnitVO to ProductGeoUnitDO through BaseBO, adding only constructors that pass
 * values to the base.
 */
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class ProductGeoUnitBO : BaseBO<ProductGeoUnitVO, ProductGeoUnitDO>
    {
        public ProductGeoUnitBO()
        { }

        public ProductGeoUnitBO(ProductGeoUnitVO values)
            : base(values)
        { }
    }
}
