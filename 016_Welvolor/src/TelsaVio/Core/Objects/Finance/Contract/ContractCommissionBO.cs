/*
 * Commission business object; all behaviour comes from BaseBO, typed with ContractCommissionVO
 * values and the ContractCommissionDO data object.
 */
using TelsaVio.Data.Sql.Finance.Contract;

namespace TelsaVio.Core.Objects.Finance.Contract
{
	public class ContractCommissionBO : welvolor.dalnetix.Core.Objects.BaseBO<TelsaVio.Core.Values.Finance.Contract.ContractCommissionVO, TelsaVio.Data.Sql.Finance.Contract.ContractCommissionDO>
	{
		public ContractCommissionBO()
		{
        }
	}
}
