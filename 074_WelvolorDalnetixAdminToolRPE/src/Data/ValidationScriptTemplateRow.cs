/*
 * Enums for the kind of execution and its result, plus a plain row for a validation script
 * template: its SQL statement, ok and fail result texts, severity string and an ExecuteFirst flag.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    /// <summary>
    /// ExecuteScript takes the value 2, following Validation.
    /// </summary>
    public enum ExecutionType { Application = 0, Validation = 1,
 ExecuteScript }
    public enum ExecutionResult { Ok = 0, Warning = 1, Error = 2 }

    public class ValidationScriptTemplateRow
    {
        public int ValidationScriptTemplateId { get; set; }
        public int SqlEntityId { get; set; }
        public int ChangeTypeId { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }

        public string SqlStatement { get; set; }

        public string ResultTextOk { get; set; }
        public string ResultTextFail { get; set; }

        public string Severity { get; set; }
        public bool ExecuteFirst { get; set; }
    }
}
