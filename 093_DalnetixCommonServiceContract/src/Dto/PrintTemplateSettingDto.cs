/*
 * Configuration for template output. It holds SQL queries keyed by string, and per key a list of
 * assignments that tie an optional template id and a module to a query and a kind: print, email,
 * SMS or a query for all templates. The constructor sets nothing, so both dictionaries start null.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PrintTemplateSettingDto
    {
        public const string Module_PlannerActivity = "PlannerActivity";
        public const string Module_Contract = "Contract";
        public PrintTemplateSettingDto()
        {
        }

        public Dictionary<string, DatabaseQuery> DatabaseQueries { get; set; }

        public Dictionary<string, List<TemplateAssignment>> TemplatesToQueryAssignment { get; set; }
        public class DatabaseQuery
        {
            public string Type { get; set; }
            public string Key { get; set; }
            public string Module { get; set; }
            public DatabaseQueryReturnValue DatabaseQueryReturnValue { get; set; }
            public string Sql { get; set; }
        }
        /// <summary>
        /// Values start at 1, so default(DatabaseQueryReturnValue), which is 0, is not a named
        /// member.
        /// </summary>
        public enum DatabaseQueryReturnValue
        {
            Dataset = 1,
            Scalar = 2,
            /// <summary>
            /// Rows of placeholder and value, each filling the placeholder it names.
            /// </summary>
            PlaceholderValues = 3
        }

        public class TemplateAssignment
        {
            public Guid? TemplateId { get; set; }
            public string Module { get; set; }
            public DatabaseQuery DatabaseQuery { get; set; }
            public TemplateAssignmentKind TemplateAssignmentKind { get; set; }
        }
        /// <summary>
        /// Also starts at 1, so 0 is not a named kind.
        /// </summary>
        public enum TemplateAssignmentKind
        {
            Print = 1,
            Email = 2,
            Sms = 3,
            DatabaseQueryForAllTemplates = 4
        }
    }
}
