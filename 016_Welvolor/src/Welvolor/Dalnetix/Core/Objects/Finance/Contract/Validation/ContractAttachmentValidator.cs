/*
 * Validator requiring contract attachments. With no ContractFieldValues configured, a contract
 * passes only if it has at least one attachment. Otherwise, attachments are needed only when some
 * custom field equals a configured key/value pair. A failure adds one message under
 * "validationSummary" before ProcessActions runs.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Win.SharedStrings.Resources;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.Validation
{
    public class ContractAttachmentValidator : BaseValidator
    {
        public Dictionary<string, string> ContractFieldValues { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams)) return true;
            var cBO = validationContext as ContractBO;
            // When EvaluateWhen says to skip, the contract counts as valid; a non-ContractBO
            // context or a null StateShiftParameter returns false without adding an error or
            // running actions.
            if (cBO == null) return false;
            if (cBO.StateShiftParameter == null) return false;

            bool result = true;
            List<CoFieldValueVO> matchingFieldValues = new List<CoFieldValueVO>();

            if(ContractFieldValues == null || ContractFieldValues.Count == 0)
            {
                result = CoAttachmentBO.ListForContract(cBO.Values).Count > 0;
            }
            else
            {
                // Key and value must both match exactly, so a configured pair Kind="X" matches a
                // field keyed Kind with value "X" but not one with "x".
                matchingFieldValues = cBO.CustomFields.Where(v => ContractFieldValues.Any(cfv => cfv.Key == v.COField.Key && v.Value == cfv.Value)).ToList();
                result = (!(matchingFieldValues.Any() && CoAttachmentBO.ListForContract(cBO.Values).Count == 0));
            }
            
            if (!result)
            {
                if(ContractFieldValues == null || ContractFieldValues.Count == 0)
                {
                    errors.AddError("validationSummary", new ErrorMessage(string.Format(Strings.validationErrorAttachmentMustBeProvided)));
                }
                else
                {
                    // Joins "Name:Value" pairs with ", " and skips the separator before the first,
                    // so two matches give "Kind:X, Region:Y".
                    string matchingFieldValuesText = matchingFieldValues.Aggregate(string.Empty, (mezivysledek, novy) => $"{mezivysledek}{(string.IsNullOrEmpty(mezivysledek) ? "" : ", ")}{novy.COField.DisplayName}:{novy.Value}");
                    errors.AddError("validationSummary", new ErrorMessage(string.Format(Strings.validationErrorAttachmentMustBeProvidedWhenFieldValuesAreMet, matchingFieldValuesText)));
                }
            }
            ProcessActions(result, validationContext, contextParams, errors);
            return result;
        }
    }
}
