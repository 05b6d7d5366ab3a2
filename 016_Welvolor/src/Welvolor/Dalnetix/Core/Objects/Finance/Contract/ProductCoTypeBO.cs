/*
 * Binds ProductCotypeVO to ProductCoTypeDO through BaseBO and adds nothing of its own.
 */
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Data.Sql.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class ProductCoTypeBO : BaseBO<ProductCotypeVO, ProductCoTypeDO>
    { }
}
