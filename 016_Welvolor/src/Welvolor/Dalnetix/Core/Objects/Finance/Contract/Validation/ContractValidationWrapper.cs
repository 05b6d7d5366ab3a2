/*
 * Adapter that lets a form-based validator check a ContractBO. It converts the contract with
 * ContractToFormConverter, adds the contract's StateShiftParameter to the context and returns the
 * inner Validator's result. When EvaluateWhen is false it returns true without calling anything.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance.Contract;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.Validation
{
    public class ContractValidationWrapper : BaseValidator
    {
        protected BaseValidator Validator { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                var cBO = validationContext as ContractBO;
                if (cBO == null) return false;
                var form = ContractToFormConverter.Convert(cBO, false);

                if (contextParams == null) contextParams = new Dictionary<string, object>();
                // Dictionary.Add throws if a supplied context already holds this key.
                contextParams.Add("StateShiftParameter", cBO.StateShiftParameter);

                result = Validator.Validate(form, contextParams, errors);

                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
    }
}
