/*
 * Fails a form when targets chosen in its fields occur too often, as judged by a stored procedure.
 * The field keys come from the "StateShiftParameter" context value. Their values are parsed into
 * distinct target GUIDs and sent to the procedure with the contract id, the per-type excluded
 * states and MaxCount. Each row the procedure returns is parsed back into target DTOs. Any such
 * target makes the form invalid and is listed by display name in the error.
 */
namespace PRIVONOR.Eforms.Validator {
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Core.Dto;
    using Dalnetix.Resources;
    using Spring.Validation;
    using Spring.Validation.Actions;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TargetFromDatabaseMaxOccurenceInCalendarYearValidator : BaseValidator {
        #region Properties 
        /// <summary>
        /// Dictionary, where key is id of type of contract, value is list of stateId, evaluated same as the ProcessRunner ActiveState validator, check this SQL query, if needed:
        /// 
        /// select distinct
        /// 	param.value
        /// from T3100_contract c
        /// join T3000_type t on t.ID = c.ID_T3000_type
        /// join T3001_type_state ts on ts.ID_3000 = t.ID
        /// left join T3103_state_param param on ts.id = param.ID_3001_ts and param.param = 'ActiveState' 
        /// where c.id = '${contractId}' and c.DELETED is null and t.DELETED is null and ts.DELETED is null and param.DELETED is null
        /// </summary>
        public Dictionary<string, List<string>> ContractTypeAndExcludedStatesConfiguration { get; set; }

        public ISQLRunnerDao SQLRunnerDao { get; set; }
        #endregion
        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors) {

            // If the When condition does not hold, the form passes without querying the database.
            if (!EvaluateWhen(validationContext, contextParams)) {
                return true;
            }

            PRIVONOR.Eforms.Contract.Dto.FormDto form = validationContext as PRIVONOR.Eforms.Contract.Dto.FormDto;
            if (form == null) {
                return false;
            }

            object parm = null;
            // A missing "StateShiftParameter" fails the form silently, without an error message
            // and without running actions.
            if (!contextParams.TryGetValue("StateShiftParameter", out parm)) {
                return false;
            }
            string vstStartShiftParmString = parm?.ToString();

            // The parameter is '+'-separated, and pieces starting with this validator's name are
            // dropped. Example:
            // "TargetFromDatabaseMaxOccurenceInCalendarYearValidator+TGT_A+TGT_B" gives keys TGT_A
            // and TGT_B.
            List<string> fieldsKeys = vstStartShiftParmString.Split('+', StringSplitOptions.None).Where(f => !f.StartsWith("TargetFromDatabaseMaxOccurenceInCalendarYearValidator")).ToList();

            // Empty values are filtered out first, so the helper never receives null and never
            // returns null here. Distinct keeps a target that is chosen in two fields from being
            // sent twice.
            var targetId = form.Values.Where(v => fieldsKeys.Any(fk => fk == v.Key) && !string.IsNullOrEmpty(v.Value)).Select(v => v.Value).SelectMany(v => TargetFromDatabaseHelper.CreateTargetFromDatabaseListFromValue(v)).Select(v => v.Id).Distinct().ToList();

            // Virtual, so a subclass can change how the too-frequent targets are obtained.
            var tooFrequentTargetsOnService = RunDatabaseProcedure(targetId, form.Id, fieldsKeys);

            // The form is valid only when the procedure reported no targets.
            bool result = !tooFrequentTargetsOnService.Any();

            if (!result) {
                errors.AddError("validationSummary", new ErrorMessage(string.Format(Dalnetix.Resources.SR.Messages.errTargetFromDatabaseMaxOccurenceInCalendarYearValidator, TargetFromDatabaseHelper.CreateLabelFromTargetFromDatabaseList(tooFrequentTargetsOnService)), Array.Empty<object>()));
            }

            ProcessActions(result, validationContext, contextParams, errors);
            return result;
        }

        /// <summary>
        /// Passes this instance's configuration and MaxCount to the shared lookup.
        /// </summary>
        protected virtual List<Contract.Dto.TargetFromDatabaseInfoDto> RunDatabaseProcedure(List<Guid> targetIds, Guid contractId, List<string> fieldsKeys) {
            return GetTooFrequentTargetsFromDatabaseCount(targetIds, contractId, fieldsKeys, ContractTypeAndExcludedStatesConfiguration, MaxCount);
        }

        /// <summary>
        /// Each string from the database is parsed with the same prefixed, semicolon-separated
        /// format that the form fields use, so one row can yield several targets.
        /// </summary>
        protected List<Contract.Dto.TargetFromDatabaseInfoDto> GetTooFrequentTargetsFromDatabaseCount(List<Guid> targetIds, Guid contractId, List<string> fieldKeys, Dictionary<string, List<string>> contractTypeAndExcludedStatesConfiguration, int maxCount) {

            List<string> tooFrequentTargetsOnService = GetTooFrequentTargetsFromDatabase(targetIds, contractId, fieldKeys, contractTypeAndExcludedStatesConfiguration, maxCount);

            List<Contract.Dto.TargetFromDatabaseInfoDto> result = new List<PRIVONOR.Eforms.Contract.Dto.TargetFromDatabaseInfoDto>();
            foreach (string targetIdString in tooFrequentTargetsOnService) {
                result.AddRange(TargetFromDatabaseHelper.CreateTargetFromDatabaseListFromValue(targetIdString));
            }
            return result;
        }

        /// <summary>
        /// Interpolated directly into the SQL text below, so overriding it selects a different
        /// procedure.
        /// </summary>
        protected virtual string ProcedureName { get; set; } = "proc_T3100_CONTRACT_GetTooFrequentTargetFromDatabase";

        public int MaxCount { get; set; } = 3;

        /// <summary>
        /// Row shape that SQLRunnerDao maps each procedure result onto. Items carries the target
        /// list text.
        /// </summary>
        public class TargetFromDatabseMaxOccurenceInCalendarYearResult
        {
            public string Items { get; set; }
        }

        private List<string> GetTooFrequentTargetsFromDatabase(List<Guid> targetIds, Guid contractId, List<string> fieldKeys, Dictionary<string, List<string>> contractTypeAndExcludedStatesConfiguration, int maxCount) {

            List<string> finalResult = new List<string>();

            var param = new Dictionary<string, Tuple<Type, object>>();
            // GUIDs are upper-cased and joined with ';'. An empty list gives an empty string,
            // which then inserts no ids.
            string targetIdsString = string.Join(";", targetIds.Select(id => id.ToString().ToUpperInvariant()));
            param.Add("targetIdsToCheckString", new Tuple<Type, object>(targetIdsString.GetType(), targetIdsString));
            param.Add("ID_3100", new Tuple<Type, object>(contractId.GetType(), contractId));
            string fieldKeysString = string.Join(";", fieldKeys);
            param.Add("KEYS_3108_LIST", new Tuple<Type, object>(fieldKeysString.GetType(), fieldKeysString));
            // Encodes each type and its excluded states as "type_state1+state2", with ';' between
            // types. Example: {"T1":["S1","S2"],"T2":["S3"]} gives "T1_S1+S2;T2_S3".
            string contractTypes = contractTypeAndExcludedStatesConfiguration == null ? null : string.Join(";", contractTypeAndExcludedStatesConfiguration.Select(i => i.Key + "_" + string.Join("+", i.Value)));
            // A null list is still given the type string, so the parameter has a type even without
            // a value.
            param.Add("TYPE_EXCLUDEDSTATES_LIST", new Tuple<Type, object>(contractTypes?.GetType() ?? typeof(string), contractTypes));
            param.Add("MAX_COUNT", new Tuple<Type, object>(maxCount.GetType(), maxCount));


            // The ids are split into an IdArrayType table variable, skipping empty pieces, and
            // that table is passed as @TargetIdsToCheckArray. All other values are bound as named
            // parameters.
            string cmd = $"DECLARE @TargetIdsToCheck IdArrayType; INSERT INTO @TargetIdsToCheck (Id) SELECT Value FROM STRING_SPLIT(:targetIdsToCheckString, ';') WHERE Value <> ''; Exec {ProcedureName} @TargetIdsToCheckArray = @TargetIdsToCheck, @ID_3100 = :ID_3100, @KEYS_3108_LIST = :KEYS_3108_LIST, @TYPE_EXCLUDEDSTATES_LIST = :TYPE_EXCLUDEDSTATES_LIST, @MAX_COUNT = :MAX_COUNT";

            IList<TargetFromDatabseMaxOccurenceInCalendarYearResult> dbResultList = SQLRunnerDao.ToList<TargetFromDatabseMaxOccurenceInCalendarYearResult>(cmd, param);

            // No rows means no target exceeds the limit.
            if (dbResultList.Count == 0) {
                return new List<string>();
            }
            else {
                foreach (var dbResult in dbResultList) {
                    finalResult.Add(dbResult.Items);
                }
                
            }
            return finalResult;
        }
    }
}
