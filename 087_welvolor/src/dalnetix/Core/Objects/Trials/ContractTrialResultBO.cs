/*
 * Adds nothing beyond an empty constructor to BaseBO, which it binds to ContractTrialResultVO and
 * ContractTrialResultDO.
 */
using dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Data.Sql.Trials;

namespace dalnetix.Core.Objects.Trials
{
    public class ContractTrialResultBO : BaseBO<ContractTrialResultVO, ContractTrialResultDO>
    {
        public ContractTrialResultBO()
        {
        }
    }
}
