/*
 * Checks that every custom field named in the contract's StateShiftParameter has a value, and adds
 * one summary error listing the empty fields' display names. Unlike the sibling validators, it
 * treats a null StateShiftParameter as valid.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.Contract;
using dalnetix.Client.Win.SharedStrings.Resources;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.Validation
{
    public class NonEmptyContractFieldsContractBOValidator : BaseValidator
    {
        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;
            var cBO = validationContext as ContractBO;
            if (cBO == null)
                return false;
            if (cBO.StateShiftParameter == null)
                return true;

            // Keys are separated by '+', so "Amount+Date" checks the fields keyed Amount and Date;
            // custom fields not named are ignored.
            var validatedKeys = cBO.StateShiftParameter.Split('+').ToList();
            var emptyCFields = cBO.CustomFields.Where(cf => validatedKeys.Any(v => v == cf.COField.Key)).ToList().Where(cf => string.IsNullOrEmpty(cf.Value));

            bool result = !emptyCFields.Any();
            if (!result)
            {
                // Display names are quoted, deduplicated and comma-joined, for example
                // 'Amount','Date'.
                errors.AddError("validationSummary",
                    new ErrorMessage(string.Format(Strings.errMultipleContactFieldShouldBeNonEmpty, string.Join(",", emptyCFields.Select(cf => "'" + cf.COField.DisplayName + "'").Distinct().ToList()))));
            }

            ProcessActions(result, validationContext, contextParams, errors);
            return result;
        }
    }
}
