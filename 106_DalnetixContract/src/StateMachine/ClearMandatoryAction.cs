/*
 * Drops value entries whose Value is null from a contract being discarded, then returns the
 * contract as a completed result. A state key without the discard prefix is rejected with an
 * exception.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.StateMachine;

namespace Dalnetix.Contract.StateMachine
{
    public class ClearMandatoryAction : ContractAction
    {
        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            ContractDto dto = context.Contract;

            // musí se vyřazovat
            if (!dto.State.Key.StartsWith("VYRAZENO"))
            {
                throw new System.NotSupportedException("Tato akce čistí povinné NEVYPLNĚNÉ vstupy, pokud se smlouva vyřazuje. Jindy by se neměla použít.");
            }

            // smažu hodnoty s nevyplněnou hodnotou
            dto.Values = dto.Values?.Where(v => v.Value != null).ToList();

            // A null Values list stays null, because the filter runs only on an existing list.
            return Task.FromResult<IActionResult>(Done(dto));
        }
    }
}
