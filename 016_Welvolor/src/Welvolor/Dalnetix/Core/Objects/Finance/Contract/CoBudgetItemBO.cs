/*
 * Declares the contract budget item business object, whose behaviour comes entirely from BaseBO
 * bound to CoBudgetItemVO values and CoBudgetItemDO data access.
 */
using TelsaVio.Core;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class CoBudgetItemBO : BaseBO<CoBudgetItemVO, CoBudgetItemDO>
    {
    }
}
