/*
 * Asks the user to confirm before marking the contract for discard. The first run returns a
 * confirmation request carrying "warning|REQUIRED_REASON". Once a confirmation key containing
 * "REQUIRED_REASON" is present, the contract's Discard flag is set and the action completes.
 */
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    public class ContractAskBeforeDiscardAction : ContractAction
    {
        private const string ConfirmKey = "REQUIRED_REASON";

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            // Matching is by substring, so the returned "warning|REQUIRED_REASON" itself passes.
            if (context.UserConfirmationKey != null && context.UserConfirmationKey.Contains(ConfirmKey))
            {
                context.Contract.Discard = true;                
                return Task.FromResult(Done(context.Contract));
            }

            return Task.FromResult((IActionResult)new UserConfirmRequiredActionResult("warning|" + ConfirmKey));
        }
    }
}
