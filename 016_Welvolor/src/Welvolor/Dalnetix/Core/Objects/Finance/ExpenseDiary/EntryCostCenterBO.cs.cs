/*
 * Business object for expense diary entry cost center records, relying entirely on the generic
 * BaseBO with EntryCostCenterDO.
 */
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
    public class EntryCostCenterBO : BaseBO<EntryCostCenterVO, EntryCostCenterDO>
    {
        public EntryCostCenterBO() : base()
        {
        }
    }
