/*
 * Binds ProductGroupSpecializationVO to ProductGroupSpecializationDO through BaseBO; its two
 * constructors pass values to the base and add nothing else.
 */
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    public class ProductGroupSpecializationBO : BaseBO<ProductGroupSpecializationVO, ProductGroupSpecializationDO>
    {
        public ProductGroupSpecializationBO()
        { }

        public ProductGroupSpecializationBO (ProductGroupSpecializationVO pVO)
            : base(pVO)
        {}

    }
}
