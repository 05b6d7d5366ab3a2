/*
 * Validates the process's G2N discount as a state-machine action step. The validation service
 * checks it under the G2NDiscount name, along with the state-shift parameter and the action's own
 * parameters. An OK result completes the action. Any other result is turned into a failed result
 * that carries the resolved validation messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;


namespace Dalnetix.GrossToNet.StateMachine
{
    public class VerifyAction : DalnetixAction<G2NProcess>
    {


        public IValidationService ValidationService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = new CancellationToken())
        {
            // ValidationService has to be assigned before execution, since it is called without a
            // check. The work runs synchronously, and the cancellation token is not consulted.
            var valRes = ValidationService.Validate(context.G2NDiscount, "G2NDiscount", new Dictionary<string, object>{
                { "StateShiftParameter", context.StateShiftParameter },
                { "ValidationParameter", m_params }
                    } );

            if(valRes.Result == ValidationResult.OK)
            {
                return Task.FromResult(AbstractAction.Done(null));
            }

            // Any result other than OK, including warnings, fails the action.
            return Task.FromResult((IActionResult)Fail(valRes));
        }
        /// <summary>
        /// Messages stay null when GetResolvedMessages returns null, because of the
        /// null-conditional call.
        /// </summary>
        private ActionResult Fail(ValidationResultsDto res)
        {
            return new ActionResult
            {
                Messages = res.GetResolvedMessages()?.ToList(),
                State = ResultState.Failed
            };
        }
    }
}
