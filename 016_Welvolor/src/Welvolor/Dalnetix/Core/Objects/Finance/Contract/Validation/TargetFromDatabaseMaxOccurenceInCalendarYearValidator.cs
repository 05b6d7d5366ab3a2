/*
 * Rejects a contract whose referenced database targets occur too often within a calendar year, as
 * judged by a database procedure. Field keys come from StateShiftParameter, and targets are parsed
 * out of those fields' values. Their distinct Ids go to RunDatabaseProcedure with MaxCount and the
 * per-contract-type excluded-state configuration. Any target returned fails validation and is
 * named in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.Contract;
using dalnetix.Client.Win.SharedStrings.Resources;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.Validation
{
    public class TargetFromDatabaseMaxOccurenceInCalendarYearValidator : BaseValidator
    {

        public int MaxCount { get; set; } = 3;

        public Dictionary<string, List<string>> ContractTypeAndExcludedStatesConfiguration { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams)) return true;
            var cBO = validationContext as ContractBO;
            if (cBO == null) return false;
            if (cBO.StateShiftParameter == null) return false;

            // Parts starting with this class's name are dropped, so
            // "TargetFromDatabaseMaxOccurenceInCalendarYearValidator+KeyA" leaves only KeyA.
            var fieldsKeys = cBO.StateShiftParameter.Split('+').Where(f => !f.StartsWith(nameof(TargetFromDatabaseMaxOccurenceInCalendarYearValidator))).ToList();

            // Empty values are skipped, one value may yield several targets, and an Id found in
            // several fields is kept once.
            var allIds = cBO.CustomFields.Where(v => fieldsKeys.Any(fk => fk == v.COField.Key) && !string.IsNullOrEmpty(v.Value)).Select(v => v.Value)
                                         .SelectMany(v => ContractBO.CreateTargetFromDatabaseListFromValue(v, null, null))
                                         .Select(v => v.Id).Distinct().ToList();

            List<ContractBO.TargetFromDatabaseInfo> tooFrequently = RunDatabaseProcedure(allIds, cBO.Values.Id, fieldsKeys);
            bool result = !tooFrequently.Any();

            if (!result)
            {
                errors.AddError("validationSummary", new ErrorMessage(string.Format(Strings.warnTooFrequentTargetsFromDatabase, ContractBO.CreateLabelFromTargetFromDatabaseList(tooFrequently))));
            }

            ProcessActions(result, validationContext, contextParams, errors);
            return result;
        }


        /// <summary>
        /// Overridable hook; this version passes null as the last argument, where the subclass
        /// passes its own procedure name.
        /// </summary>
        protected virtual List<ContractBO.TargetFromDatabaseInfo> RunDatabaseProcedure(List<Guid> targetIds, Guid contractId, List<string> fieldsKeys)
        {
            return ContractBO.GetTooFrequentTargetsFromDatabaseCount(targetIds, contractId, fieldsKeys, ContractTypeAndExcludedStatesConfiguration, MaxCount, null);
        }
    }
}
