/*
 * Validates the process's TO through the validation service and sets its IsValid flag to match the
 * outcome. It returns Done on success and otherwise a Failed result carrying the resolved
 * validation messages. When this runs as a step of TOStateMachine.ExecuteTransitionAsync and that
 * Failed result reaches CheckActionResult, the transition is rolled back.
 */
using Welvolor.StateMachine;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Spring.Context;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.TOrder.Service.StateMachine
{
    public class VerifyAction : TOAction
    {
        public string ValidatorGroupKey
        {
            get;
            set;
        }

        public IValidationService ValidationService
        {
            get;
            set;
        }
        public virtual ISecurityService SecurityService { get; set; }

        protected string ValidationParameter { get; set; }

        /// <summary>
        /// After the base class has handled the parameters, the raw string is also kept as the
        /// fallback validation parameter.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            this.ValidationParameter = parameters;
        }

        protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            // A StateShiftParameter set on the process takes precedence; the configured action
            // parameter is used only when it is null.
            string stateShiftParameters = context.StateShiftParameter ?? ValidationParameter;
            // Validates against the "TOrderSummary" group and passes both the chosen state-shift
            // parameter and m_params to the validators.
            var validationRes = ValidationService.Validate(context.TO, "TOrderSummary", new Dictionary<string, object>
            {
                {"StateShiftParameter",stateShiftParameters},
                {"ValidationParameter",m_params},
            });
            if (validationRes.Result == ValidationResult.OK)
            {
                // IsValid is set on both branches, so any earlier value on the TO is always
                // overwritten.
                context.TO.IsValid = true;
                return Task.FromResult(Done(null));
            }
            else
            {
                context.TO.IsValid = false;
                return Task.FromResult((IActionResult)this.Fail(validationRes));
            }
        }

        /// <summary>
        /// Messages is null when GetResolvedMessages returns null.
        /// </summary>
        private ActionResult Fail(ValidationResultsDto res)
        {
            return new ActionResult()
            {
                Messages = res.GetResolvedMessages()?.ToList(),
                State = ResultState.Failed
            };
        }
    }
}
