using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.StateMachine
{
    /// <summary>
    /// Verifies a contract before a state shift (STATEMACHINE_CONTRACTS_VERIFY): every mandatory field
    /// needs a value, then the "Contract" validator runs; all problems come back in one failing result
    /// and the process's ModelStateIsValid tells the conditions the outcome.
    /// </summary>
    public class ContractVerifyAction : ContractAction
    {
        /// <summary>Message key of a mandatory field without a value; "{0}" is the field's display name.</summary>
        public const string MandatoryFieldMessageKey = "CONTRACT_MANDATORY_FIELD_EMPTY";

        public ICoFieldDao CoFieldDao { get; set; }

        public ValidationTranslationSettingsProvider ValidationTranslationSettingsProvider { get; set; }

        public IValidationService ValidationService { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            var contract = context.Contract;
            var missing = MissingMandatoryFields(contract).ToList();

            var parameters = new Dictionary<string, object>
            {
                { "StateShiftParameter", m_params != null && m_params.Any() ? m_params : string.Empty }
            };
            ValidationResultsDto res = ValidationService.Validate(contract, "Contract", parameters);

            if (res.Result == ValidationResult.OK && missing.Count == 0)
            {
                context.ModelStateIsValid = true;
                return Task.FromResult<IActionResult>(Done(contract));
            }

            context.ModelStateIsValid = false;
            if (missing.Count > 0)
            {
                res.Errors ??= new Spring.Validation.ValidationErrors();
                foreach (var field in missing)
                {
                    res.Errors.AddError("error", new Spring.Validation.ErrorMessage(MandatoryFieldMessageKey, new object[] { field }));
                }
            }

            return Task.FromResult<IActionResult>(new ActionResult
            {
                Messages = res.GetResolvedMessages()?.ToList(),
                State = ResultState.Failed
            });
        }

        /// <summary>
        /// Display names of the contract's mandatory fields whose value is empty; the mandatory flag is
        /// read from the field definitions, not from the values sent by the client.
        /// </summary>
        private IEnumerable<string> MissingMandatoryFields(Dalnetix.Contract.Service.Contract.Dto.ContractDto contract)
        {
            var values = contract?.Values?.Where(v => v?.Field != null).ToList();
            if (values == null || values.Count == 0 || CoFieldDao == null)
            {
                yield break;
            }

            var fields = CoFieldDao.ListFieldsIn(values.Select(v => v.Field.Id).Distinct().ToArray())
                .ToDictionary(f => f.Id);
            foreach (var value in values)
            {
                if (fields.TryGetValue(value.Field.Id, out var field) && field.IsMandatory && string.IsNullOrWhiteSpace(value.Value))
                {
                    yield return field.DisplayName;
                }
            }
        }
    }
}
