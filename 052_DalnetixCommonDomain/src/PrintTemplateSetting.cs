using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Domain
{
    public class PrintTemplateSetting : ModuleSetting
    {
        public const string DatabaseQueriesKey = "queries";
        public const string TemplatesToQueryAssignmentKey = "Assignments";

        public override string SettingsKey
        {
            get
            {
                return "PRINT_TEMPLATE_SETTINGS";
            }
        }

        #region prop DatabaseQueries

        /// <summary>
        /// Copies only Data from ms, which must not be null.
        /// </summary>
        public PrintTemplateSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        /// <summary>SELECT / Exec procedure for template filling. </summary>
        public class DatabaseQuery
        {
            /// <summary>
            /// Type of object: activity, person, institution etc. Object must be 
            /// supported on WebIntegrationServiceEdu.cs print methods
            /// Sample: "activity"
            /// </summary>
            public string Type { get; set; }
            /// <summary>
            /// Unique identification key of database query
            /// Sample: "activity-data"
            /// </summary>
            public string Key { get; set; }
            /// <summary>
            /// Name of module where queries will be used (without .rsvc postfix)
            /// Sample "Activities"
            /// </summary>
            public string Module { get; set; }
            public DatabaseQueryReturnValue DatabaseQueryReturnValue { get; set; }
            /// <summary>
            /// SQL string with special parameters: 
            /// $CurrentDate$  -  todays date (yyyyMMdd)
            /// $UserId$  - current user id (@UserId, @UserId is only valid id, inside this query)
            /// $ObjectId$  - e.g. inside activity print it's has activity id (@CurrentId, @CurrentId is object id, inside this query )
            /// $PrintTemplateId$  -  passed template identifier (@PrintTemplateId)
            /// </summary>
            public string Sql { get; set; }
        }

        /// <summary>
        /// The numbers are part of the stored setting values; the names are parsed from text.
        /// </summary>
        public enum DatabaseQueryReturnValue
        {
            /// <summary>
            /// Desired SQL returns DataTable,.., 
            /// First row of first DataTable will be mapped 
            /// to template name (sample1 - column, ${sample1}$ - tag in template)
            /// </summary>
            Dataset = 1,
            /// <summary>
            /// Desired SQL returns single value,.., 
            /// value will be accessible with tag ${SqlValue}$  
            /// </summary>
            Scalar = 2,
            /// <summary>
            /// Desired SQL returns rows of placeholder and value; each value fills the placeholder
            /// its row names
            /// </summary>
            PlaceholderValues = 3
        }

        public Dictionary<string, DatabaseQuery> DatabaseQueries
        {
            get
            {
                // Each query is keyed by its "key" field. The "module", "returns", "sql" and
                // "type" entries must all exist, or the indexer throws. An unknown "returns" name
                // makes Enum.Parse throw, and so does a numeric string outside 1 and 2.
                return GetDictionaryOfDictionary(DatabaseQueriesKey, "key")
                    .ToDictionary(item => item.Key, item => new DatabaseQuery
                    {
                        Key = item.Key,
                        Module = item.Value["module"],
                        DatabaseQueryReturnValue = (DatabaseQueryReturnValue)Enum.Parse(typeof(DatabaseQueryReturnValue), item.Value["returns"]),
                        Sql = item.Value["sql"],
                        Type = item.Value["type"]
                    });
            }
        }
        #endregion

        #region prop TemplatesToQueryAssignment
        public class TemplateAssignment
        {
            /// <summary>
            /// Print template identifier
            /// </summary>
            public Guid? TemplateId { get; set; }

            /// <summary>
            /// Module ("Activities", "select * from ..")
            /// </summary>
            public string Module { get; set; }

            /// <summary>
            /// Query to run..
            /// </summary>
            public DatabaseQuery DatabaseQuery { get; set; }

            /// <summary>
            /// Descriminator of email, sms, export...
            /// </summary>
            public TemplateAssignmentKind TemplateAssignmentKind { get; set; }
        }

        public enum TemplateAssignmentKind
        {
            Print = 1, Email = 2, Sms = 3, DatabaseQueryForAllTemplates = 4
        }

        /// <summary>
        /// Groups assignments by module, keeping the stored order within each module.
        /// </summary>
        public Dictionary<string, List<TemplateAssignment>> TemplatesToQueryAssignment
        {
            get
            {
                var listOfDefinitions = GetListOfDictionary(TemplatesToQueryAssignmentKey);
                var resultDictionary = new Dictionary<string, List<TemplateAssignment>>();
                foreach (var defDictionary in listOfDefinitions)
                {
                    // The first entry of a module creates its list; later entries with the same
                    // module append to it.
                    if (!resultDictionary.ContainsKey(defDictionary["module"]))
                        resultDictionary.Add(defDictionary["module"], new List<TemplateAssignment>());

                    var resultDictonaryModules = resultDictionary[defDictionary["module"]];
                    // An empty "template-id" gives null and a malformed one throws. An unknown
                    // "query-key" throws KeyNotFoundException. DatabaseQueries is rebuilt from
                    // Data for every entry.
                    resultDictonaryModules.Add(
                        new TemplateAssignment
                        {
                            TemplateId = (!string.IsNullOrEmpty(defDictionary["template-id"])) ? new Guid(defDictionary["template-id"]) : null,
                            Module = defDictionary["module"],
                            DatabaseQuery = DatabaseQueries[defDictionary["query-key"]],
                            TemplateAssignmentKind = (TemplateAssignmentKind)Enum.Parse(typeof(TemplateAssignmentKind), defDictionary["kind"])
                        }
                    );
                }

                // The whole dictionary is rebuilt on each get; cache it when reading it many
                // times.
                return resultDictionary;
            }
        }
        #endregion
    }
}
