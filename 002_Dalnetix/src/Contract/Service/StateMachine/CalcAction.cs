/*
 * Runs the SYTEVIA calculation for a contract. The service first returns the contracts to
 * calculate, together with the fields, type and variable pairs they share. Each listed contract is
 * then executed against those same inputs along with the current contract's id. Afterwards the
 * contract's value list is reloaded from storage and the action completes.
 */
#region Using directives

using Welvolor.StateMachine;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.SYTEVIA.Service.Contract;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;

#endregion

namespace Dalnetix.Contract.Service.StateMachine
{
    public class CalcAction : ContractAction
    {
        #region Spring stuff

        public ICoValueDao CoValueDao { get; set; }

        public IJOIContractService SYTEVIAContractService { get; set; }

        #endregion

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default(CancellationToken))
        {
            List<KeyValuePair<string, string>> allVars;
            List<ContractDto> todo;
            List<ContractFieldDto> funcs;
            Common.Service.Contract.Dto.DramerexTypeDto dramerexType;

            SYTEVIAContractService.Action_SYTEVIA_CALC_get_todo(out todo, out funcs, out dramerexType, out allVars, context.Contract.Id);

            foreach (var contractToCalc in todo)
            {
                SYTEVIAContractService.Action_SYTEVIA_CALC_execute(contractToCalc, funcs, dramerexType, allVars, context.Contract.Id);
            }

            var contract = context.Contract;
            contract.Values
                = CoValueDao
                    .ListValuesFor(contract.Id)
                    .Select(v => v.CreateDto())
                    .ToList();

            return Task.FromResult(AbstractAction.Done(context.Contract));
        }
    }
}
