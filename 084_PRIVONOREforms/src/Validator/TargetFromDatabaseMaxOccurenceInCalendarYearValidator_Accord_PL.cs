/*
 * Same check as its base class, but it runs a different stored procedure.
 */
namespace PRIVONOR.Eforms.Validator {
  public class TargetFromDatabaseMaxOccurenceInCalendarYearValidator_Accord_PL : TargetFromDatabaseMaxOccurenceInCalendarYearValidator {

    protected override string ProcedureName { get; set; } = "proc_T3100_CONTRACT_GetTooFrequentTargetFromDatabase_Accord_PL";

  } 
}
