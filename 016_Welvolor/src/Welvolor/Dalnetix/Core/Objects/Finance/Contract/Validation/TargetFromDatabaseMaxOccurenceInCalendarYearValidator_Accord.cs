/*
 * Runs the same calendar-year occurrence check as its base class, but sends the query through a
 * dedicated Accord stored procedure named in the override. Key parsing, the error message and
 * MaxCount are all inherited unchanged.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance.Contract;
using Spring.Validation;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.Validation
{
    public class TargetFromDatabaseMaxOccurenceInCalendarYearValidator_Accord : TargetFromDatabaseMaxOccurenceInCalendarYearValidator
    {

        protected override List<ContractBO.TargetFromDatabaseInfo> RunDatabaseProcedure(List<Guid> targetIds, Guid contractId, List<string> fieldsKeys)
        {
            return ContractBO.GetTooFrequentTargetsFromDatabaseCount(targetIds, contractId, fieldsKeys, ContractTypeAndExcludedStatesConfiguration, MaxCount, "proc_T3100_CONTRACT_GetTooFrequentTargetFromDatabase_Accord");
        }
    }
}
