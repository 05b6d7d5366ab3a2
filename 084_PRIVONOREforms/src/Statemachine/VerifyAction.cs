/*
 * Validates a form before a state change and fails with localized messages when anything is wrong.
 * Problems come from three sources: per-field checks driven by each field's validation type in the
 * form template, a check that at least one contract entry has a positive amount, and the
 * configured EForm validation rules, whose warnings are folded in as problems too. Each problem is
 * a "name|message" string, and all of them are added to the validation errors before Fail turns
 * them into the action's messages. ValidationExtenstions reads the first parameter of an error
 * message as its key.
 */
using PRIVONOR.Eforms.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using welvolor.Common.Utils;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Serilog;
using Spring.Context;

namespace PRIVONOR.Eforms.Statemachine
{
    public class VerifyAction : DalnetixAction<FormProcess>
    {
        protected ICoValueDao CoValueDao { get; set; }
        
        protected IValidationService ValidationService { get; private set; }

        protected IContractDao ContractDao { get; set; }
        

        /// <summary>
        /// Must be set before TranslationSettings is read, since that property reads Settings from
        /// it directly.
        /// </summary>
        public ValidationTranslationSettingsProvider ValidationTranslationSettingsProvider { get; set; }
        protected ValidationTranslationSettings TranslationSettings =>
            ValidationTranslationSettingsProvider.Settings;

        public VerifyAction(IValidationService valService, IContractDao contractDao, ICoValueDao coValueDao)
        {
            ContractDao = contractDao;
            CoValueDao = coValueDao;
            ValidationService = valService;
        }

        private static readonly ILogger Log = Serilog.Log.ForContext<VerifyAction>();



        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            FormDto form = context.Form;

            var incompleteFields = new List<string>();
            // The template is looked up by the form's type id; every value in form.Values must
            // belong to a field in that template, otherwise CheckComplete throws.
            incompleteFields.AddRange(CheckComplete(form.Values, PRIVONOR.Eforms.ET.FormTemplates.ET[form.TypeId]));

            string incompleteCC = CheckCompleteCC(form.Entries);

            if (!string.IsNullOrEmpty(incompleteCC))
            {
                incompleteFields.Add(incompleteCC);
            }

            // StateShiftParameter carries the whole parameter collection when any parameters were
            // set, otherwise an empty string; VerifyCondition passes only the first parameter
            // under the same name.
            Dictionary<string, object> extraExpressionParams = new Dictionary<string, object>
            {
                { "StateShiftParameter", m_params != null && m_params.Any() ? m_params : String.Empty }
            };

            ValidationResultsDto res =
                ValidationService.Validate(form, "EForm", extraExpressionParams);

            // Warnings are added only when the result has an Errors collection; once added, they
            // make the action fail even if Result is OK, because any collected entry blocks
            // success.
            if (res.Errors != null)
            {
                var warnings = res.WarningMessages;
                if (warnings != null)
                {
                    foreach (var warning in warnings)
                    {
                        incompleteFields.Add("warning" + "|"+ warning);
                    }
                }
            }

            // Success needs both an OK rule result and no collected problems from the field, entry
            // or warning checks.
            if (res.Result == ValidationResult.OK && !incompleteFields.Any())
            {
                return Task.FromResult<IActionResult>(Done(form));
            }
            else
            {
                // The collection is created so the field problems can be reported even when the
                // rule engine produced no errors.
                if (res.Errors == null)
                {
                    res.Errors = new Spring.Validation.ValidationErrors();
                }

                foreach (var field in incompleteFields)
                {
                    // Each problem string is stored as the error message itself with no
                    // parameters, so GetKey returns null for these entries.
                    res.Errors.AddError("error",
                        new Spring.Validation.ErrorMessage(field, new object[] { }));
                }
                return Task.FromResult<IActionResult>(Fail(res));
            }
        }

        /// <summary>
        /// Used for validation results: it lists the resolved messages, or leaves Messages null
        /// when GetResolvedMessages returns null.
        /// </summary>
        private static ActionResult Fail(ValidationResultsDto res)
        {
            return new ActionResult
            {
                Messages = res.GetResolvedMessages()?.ToList(),
                State = ResultState.Failed
            };
        }

        /// <summary>
        /// Yields one "name|message" string per failing value. Fields of all template groups are
        /// flattened so each value can find its field by id. A field with a validation type is
        /// checked only by that type's rule, and the mandatory-empty check applies only to fields
        /// without one. Unknown type keys yield nothing.
        /// </summary>
        private IEnumerable<string> CheckComplete(IList<Contract.Dto.FormFieldValueDto> dtoValues, Contract.Dto.FormTemplateDto formTemplateDto)
        {
            var fields = new List<Contract.Dto.FormFieldDto>();
            foreach (var group in formTemplateDto.Groups)
            {
                fields.AddRange(group.Fields);
            }

            foreach (var currentValue in dtoValues)
            {
                // First throws InvalidOperationException when a value's id matches no template
                // field.
                var currentField = fields.First(f => f.Id == currentValue.Id);
                if (currentField.ValidationTypeId.HasValue)
                {
                    var validMetod = PRIVONOR.Eforms.ET.FormValidationTypes.ET[currentField.ValidationTypeId.Value];
                    Log.Information("Field '{fieldDisplayName}' with value '{fieldValue}' validation key: '{validationTypeKey}'", currentField.DisplayName, currentValue.Value, validMetod.Key);

                    switch (validMetod.Key)
                    {
                        case "BANK_CODE":
                            // The bank code, account number and IBAN checks are given the system
                            // data territory.
                            if (!welvolor.Common.Utils.ValidatorHelper.isBankCodeValid(currentValue.Value, Dalnetix.Common.Service.Contract.ET.SysInfoTable.DATA_TERITORY.Value))
                            {
                                // This case prefixes the message with the field Key; the other
                                // cases use DisplayName.
                                yield return currentField.Key + "|" + SR.INVALID_BANK_CODE;
                            }
                            break;
                        case "ACCOUNT_NO":
                            if (!welvolor.Common.Utils.ValidatorHelper.isAccountValid(currentValue.Value, Dalnetix.Common.Service.Contract.ET.SysInfoTable.DATA_TERITORY.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_ACCOUNT_NO;
                            }
                            break;
                        case "RC":
                            if (!welvolor.Common.Utils.ValidatorHelper.isPinValid(currentValue.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_RC;
                            }
                            break;
                        case "IBAN":
                            if (!welvolor.Common.Utils.ValidatorHelper.isIbanValid(currentValue.Value, Dalnetix.Common.Service.Contract.ET.SysInfoTable.DATA_TERITORY.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_IBAN;
                            }
                            break;
                        case "PESEL":
                            if (!welvolor.Common.Utils.ValidatorHelper.isPESELValid(currentValue.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_PESEL;
                            }
                            break;
                        case "PESEL_AGE_MIN_21":
                            var peselValid = welvolor.Common.Utils.ValidatorHelper.isPESELValid(currentValue.Value);
                            Log.Information("PeselValid:{peselValid}", peselValid);
                            // Fails when the PESEL is invalid, or when GetYearDifference puts the
                            // holder under 21 as of today; an invalid PESEL short-circuits before
                            // the birth date is read.
                            if (!peselValid || welvolor.Common.Utils.ValidatorHelper.GetYearDifference(welvolor.Common.Utils.ValidatorHelper.getBirthDateFromPESEL(currentValue.Value), DateTime.Today) < 21)
                            {
                                Log.Warning("PESEL_AGE_MIN_21 return false");
                                yield return currentField.DisplayName + "|" + SR.INVALID_PESEL_AGE_MIN_21;
                            }
                            break;
                        case "PL_IBAN_OR_BANK_ACC":
                            if (!welvolor.Common.Utils.ValidatorHelper.IsValidPLIbanOrIbanWithoutCountryCode(currentValue.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_PL_IBAN_OR_BANK_ACC;
                            }
                            break;
                        case "DATE_GREQ_PREV_FIELD":
                            var currentGroup = formTemplateDto.Groups.FirstOrDefault(g => g.Id == currentValue.GroupId);
                            if (currentGroup != null)
                            {
                                // The previous field is the last date or datetime field that comes
                                // before the current field in the group's order. Example: with
                                // fields A (date), B (text) and C (date, current), A is compared
                                // with C.
                                var prevField = currentGroup.Fields.Where(f => f.Type is "date" or "datetime").TakeWhile(x => x.Id != currentField.Id).LastOrDefault();
                                if (prevField != null)
                                {
                                    var prevFieldValue = dtoValues.FirstOrDefault(f => f.Id == prevField.Id);
                                    if (prevFieldValue != null)
                                    {
                                        // Equal dates pass; only a previous date later than the
                                        // current one is reported.
                                        if (prevFieldValue.DateValue > currentValue.DateValue)
                                        {
                                            yield return currentField.DisplayName + "|" + string.Format(SR.INVALID_DATE_GREQ_PREV_FIELD, prevFieldValue.DateValue, prevField.DisplayName);
                                        }
                                    }
                                }
                            }

                            break;
                        case "TARGETS_ONLY_PERSON":
                            // Only database targets with at least one entry are checked; an empty
                            // or missing list passes.
                            if (currentValue.Type == "targets_from_database" && currentValue.TargetsValue != null && currentValue.TargetsValue.Count > 0)
                            {
                                // personIds holds the comma-joined display names of every target
                                // that is not a person, and any such target produces one error
                                // listing them all.
                                string personIds = string.Join(",", currentValue.TargetsValue.Where(t => t.TargetType != Contract.Dto.TargetTypeEnum.Person).Select(t => t.DisplayName));
                                if (!string.IsNullOrEmpty(personIds))
                                {
                                    yield return currentField.DisplayName + "|" + string.Format(SR.INVALID_TARGETS_ONLY_PERSON, personIds);
                                }
                            }
                            break;
                        case "TARGETS_ONLY_INST":
                            if (currentValue.Type == "targets_from_database" && currentValue.TargetsValue != null && currentValue.TargetsValue.Count > 0)
                            {
                                // Same as the person rule, but it reports targets that are not
                                // institutions.
                                string personIds = string.Join(",", currentValue.TargetsValue.Where(t => t.TargetType != Contract.Dto.TargetTypeEnum.Institution).Select(t => t.DisplayName));
                                if (!string.IsNullOrEmpty(personIds))
                                {
                                    yield return currentField.DisplayName + "|" + string.Format(SR.INVALID_TARGETS_ONLY_INST, personIds);
                                }
                            }
                            break;
                        case "EMAIL":
                            if (!welvolor.Common.Utils.ValidatorHelper.isEmailValid(currentValue.Value))
                            {
                                yield return currentField.DisplayName + "|" + SR.INVALID_EMAIL;
                            }
                            break;
                    }
                }
                else if (currentField.IsMandatory && string.IsNullOrEmpty(currentValue.Value))
                {
                    // Reached only for fields without a validation type; whitespace-only text is
                    // not empty here, so it passes.
                    yield return currentField.DisplayName + "|EMPTY";
                }
            }
        }

        /// <summary>
        /// Returns an empty string when there are no entries or any entry has a positive amount,
        /// otherwise a localized error. Example: amounts 0 and -5 give the error; amounts 0 and 10
        /// give an empty string.
        /// </summary>
        private string CheckCompleteCC(IList<Contract.Dto.FormEntryDto> dtoEntries)
        {
            if (!dtoEntries.Any())
            {
                return "";
            }

            if (dtoEntries.Any(x => x.Amount > decimal.Zero))
            {
                return "";
            }

            return Resource.Localize(() => "error_noContractEntryFilled");
        }
    }

    public static class ValidationExtenstions
    {
        /// <summary>
        /// Returns the first parameter of the message as text, or null when there are no
        /// parameters.
        /// </summary>
        public static string GetKey(this Spring.Validation.ErrorMessage msg)
        {
            if (msg.Parameters != null && msg.Parameters.Any())
            {
                return msg.Parameters[0].ToString();
            } else
            {
                return null;
            }
        }
    }
}
