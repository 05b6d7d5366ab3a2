/*
 * State-machine condition that passes only when the form satisfies the EForm validation rules. On
 * failure it puts a failed result with the resolved messages on the context before returning
 * false, so the messages travel with the process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;

namespace PRIVONOR.Eforms.Statemachine
{
    public class VerifyCondition : DalnetixCondition<FormProcess>
    {
        private readonly IValidationService _validationService;

        public VerifyCondition(IValidationService validationService)
        {
            _validationService = validationService;
        }

        #region Implementation of StateCondition<FormProcess>

        protected override Task<bool> EvalAsync(FormProcess context, CancellationToken ct = default)
        {
            var props = new Dictionary<string, object>();

            // Only the first action parameter is sent as StateShiftParameter; with no parameters
            // the key is absent rather than empty.
            if (m_params.Any())
            {
                props.Add("StateShiftParameter", m_params[0]);
            }

            var res = _validationService.Validate(context.Form, "EForm", props);

            // Any result other than OK makes the condition false.
            if (res.Result == Dalnetix.Validation.Service.Contract.Dto.ValidationResult.OK)
            {
                return Task.FromResult(true);
            }

            context.CurrentActionResult = new ActionResult
            {
                Messages = res.GetResolvedMessages()?.ToList(),
                State = ResultState.Failed
            };

            return Task.FromResult(false);
        }

        #endregion
    }
}
