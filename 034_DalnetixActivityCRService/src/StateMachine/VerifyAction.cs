/*
 * Runs a validator group against the process's activity and turns the outcome into an action
 * result. An OK outcome gives Done with no payload; any other outcome gives a Failed result
 * carrying the validation messages.
 */
using Welvolor.StateMachine;

using Dalnetix.Security.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class VerifyAction : ActivityAction
    {
        public string ValidatorGroupKey { get; set; }

        public IValidationService ValidationService { get; set; }

        public virtual ISecurityService SecurityService { get; set; }


        /// <summary>
        /// Validation runs synchronously and its outcome is wrapped in a completed task. The
        /// validators receive an empty parameter dictionary, so they see only the activity and the
        /// group key.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(ActivityProcess context, CancellationToken ct = default)
        {
            // Validates with ValidatorGroupKey, falling back to the group "ActivityFSMVerify" when
            // no key is configured.
            ValidationResultsDto validationResultsDto = ValidationService.Validate(context.Activity, string.IsNullOrEmpty(ValidatorGroupKey) ? "ActivityFSMVerify" : ValidatorGroupKey, new Dictionary<string, object>());
            // Any result other than OK counts as a failure, not just an explicit error result.
            if (validationResultsDto.Result == ValidationResult.OK)
            {
                return Task.FromResult(Done(null));
            }

            return Task.FromResult<IActionResult>(Fail(validationResultsDto));
        }

        private global::Welvolor.StateMachine.ActionResult Fail(ValidationResultsDto res)
        {
            global::Welvolor.StateMachine.ActionResult obj = new global::Welvolor.StateMachine.ActionResult
            {
                // Messages stays null when GetResolvedMessages returns null, rather than becoming
                // an empty list.
                Messages = res.GetResolvedMessages()?.ToList(),
                State = global::Welvolor.StateMachine.ResultState.Failed
            };
            return obj;
        }
    }
}
