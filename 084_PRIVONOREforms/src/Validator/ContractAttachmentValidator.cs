/*
 * Requires an attachment on a form, either always or only when chosen field values are present. If
 * the When condition does not hold, the form passes. If ContractFieldValues is empty, the form
 * passes only when an attachment exists. Otherwise the form fails only when some form value
 * matches a configured key/value pair and there is no attachment. On failure an error is added
 * under "validationSummary", and configured actions then run with the outcome.
 */
namespace PRIVONOR.Eforms.Validator {
    using Dalnetix.Core.Dto;
    using Dalnetix.Notification;
    using Spring.Validation;
    using Spring.Validation.Actions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Validates that at least one attachment exists for form
    /// </summary>
    public class ContractAttachmentValidator : BaseValidator {

        #region Properties

        protected IEformService EformService { get; private set; }
        public Dictionary<String, String> ContractFieldValues { get; set; }
        public string ErrorMessageNoAttachments { get; set; } = "An attachment is mandatory";
        public string ErrorAttachmentMustBeProvidedWhenFieldValuesAreMet { get; set; } = "An attachment is mandatory when field(s) have these values: {0}";
        #endregion

        public override Boolean Validate(Object validationContext, IDictionary<String, Object> contextParams, IValidationErrors errors) {

            if (!EvaluateWhen(validationContext, contextParams)) {
                return true;
            }

            Contract.Dto.FormDto form = validationContext as Contract.Dto.FormDto;
            if (form == null) {
                // A context that is not a FormDto fails without any error message and without
                // running actions.
                return false;
            }

            bool changeState = true;
            var fieldValueList = new List<Contract.Dto.FormFieldValueDto>();
            // Attachments are queried on every call, even when no configured field value matches
            // and the result would not depend on them.
            bool attachmentAlreadyExist = EformService.FindAttachments(form.Id).Any();

            if (ContractFieldValues == null || ContractFieldValues.Count == 0) {
                changeState = attachmentAlreadyExist;
            }
            else {
                // A value matches only if both its Key and its Value exactly equal one configured
                // pair.
                fieldValueList = form.Values.Where(v => ContractFieldValues.Any(cfv => cfv.Key == v.Key && v.Value == cfv.Value)).ToList();
                // Example: ContractFieldValues {"KIND":"X"}, a form value KIND=X and no
                // attachments give one match, so changeState is false.
                changeState = !fieldValueList.Any() || (fieldValueList.Any() && attachmentAlreadyExist);
            }

            if (!changeState) {
                if (ContractFieldValues == null || ContractFieldValues.Count == 0) {
                    errors.AddError("validationSummary", new ErrorMessage(string.Format(ErrorMessageNoAttachments), Array.Empty<object>()));
                }
                else {
                    // Builds "Name1:val1, Name2:val2" from the matched values, using each value's
                    // DisplayName and omitting the separator before the first item.
                    string fieldsAndValues = fieldValueList.Aggregate(string.Empty,
                        (mezivysledek, novy) => $"{mezivysledek}{(string.IsNullOrEmpty(mezivysledek) ? "" : ", ")}{novy.DisplayName}:{novy.Value}");
                    errors.AddError("validationSummary", new ErrorMessage(string.Format(ErrorAttachmentMustBeProvidedWhenFieldValuesAreMet, fieldsAndValues), Array.Empty<object>()));
                }
            }
            
            ProcessActions(changeState, validationContext, contextParams, errors);
            return changeState;
        }


    }
}
