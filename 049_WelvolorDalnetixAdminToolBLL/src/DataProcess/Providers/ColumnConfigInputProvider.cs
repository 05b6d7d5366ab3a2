/*
 * Validates every worksheet of an Excel file against a subclass-supplied list of column rules,
 * collecting all failures and reporting them once at the end. Each ColumnConfig rule says whether
 * the column header must exist, whether every cell needs a value, whether values must be unique,
 * and which checker a value must pass. The static checkers test a value either in memory or with a
 * count(*) query against database views, where a count above zero means valid. ValidateStructure
 * reads each sheet into a DataTable and runs ValidateDataTable on it, so errors from all sheets
 * pile up before the single CheckIfError call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.Data.SqlClient;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public abstract class ColumnConfigInputProvider<T> : BaseFileInputProvider
    {
        public static Func<object, bool> PersonTypeCheck = (val) => SqlCheck(DramerexTypeSQLTemplate, val, "PERSON");
        public static Func<object, bool> InstitutionTypeCheck = (val) => SqlCheck(DramerexTypeSQLTemplate, val, "INSTITUTION");
        public static Func<object, bool> AddressTypeCheck = (val) => SqlCheck(DramerexTypeSQLTemplate, val, "ADDRESS");
        public static Func<object, bool> PersonGenderCheck = (val) =>
        {
            // An empty value passes, though ValidateDataTable never hands over empty values
            // anyway. Otherwise only exact uppercase "M" or "F" is accepted, so "m" fails.
            string trueVal = val.ToString();
            return string.IsNullOrEmpty(trueVal) || trueVal == "M" || trueVal == "F";
        };
        public static Func<object, bool> InstitutionCheck = (val) => SqlCheck(InstitutionSQLTemplate, val);
        public static Func<object, bool> InstitutionUnitCheck = (val) => SqlCheck(InstitutionUnitSQLTemplate, val);
        public static Func<object, bool> PositionCheck = (val) => SqlCheck(PositionSQLTemplate, val);
        /// <summary>
        /// Accepts only the exact text "0" or "1", so "01" or "true" fail.
        /// </summary>
        public static Func<object, bool> O1Check = (val) =>
        {
            string trueVal = val.ToString();
            return trueVal == "0" || trueVal == "1";
        };
        public static Func<object, bool> SpecializationCheck = (val) => SqlCheck(SpecializationSQLTemplate, val);
        public static Func<object, bool> GeoUnitCheck = (val) => SqlCheck(GeoUnitSQLTemplate, val);
        /// <summary>
        /// The current culture is tried first, then the invariant culture. The final DateTime type
        /// test only matters for callers passing a DateTime, since ValidateDataTable passes
        /// strings.
        /// </summary>
        public static Func<object, bool> IsDateCheck = (val) => DateTime.TryParse(val.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime outDate1) || DateTime.TryParse(val.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime outDate) || val is DateTime;
        public static Func<Guid, object, bool> DropDownProfileValueCheck = (Guid id, object val) => SqlCheck(DropDownProfileValueTemplate, val, id.ToString());

        private static bool SqlCheck(string sql, object val, string val1 = null)
        {
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@val", string.Format(CultureInfo.CurrentCulture, "{0}", val)),
                new SqlParameter("@val1", val1 ?? string.Empty)
            };

            return (int)SqlHelper.ExecuteScalar(sql, parameters, CommandType.Text, 300, false) > 0;
        }

        private const string DramerexTypeSQLTemplate = "Select count(*) from vw_T0023_BEITYPE_with_details where KEY_0024 = @val1 and NAME_0023 = @val";
        private const string InstitutionSQLTemplate = "Select count(*) from vw_T0012_INSTITUTION where IDNO1_0012 = @val";
        private const string InstitutionUnitSQLTemplate = "Select count(*) from vw_T0014_INSTUNIT where IDNO1_0014 = @val";
        private const string PositionSQLTemplate = "Select count(*) from vw_T0015_POSITION where NAME_0015 = @val";
        private const string SpecializationSQLTemplate = "Select count(*) from vw_T1001_SPECIALIZATION where NAME_1001 = @val";
        private const string GeoUnitSQLTemplate = "Select count(*) from vw_T0110_GEOUNIT_district where NAME_0110 = @val";
        private const string DropDownProfileValueTemplate = "Select count(*) from vw_T0061_DFITEM cross apply (Select * from dbo.Split(VALUELIST_0061,'|')  ) Items where ID_0061 = @val1 and Items.Items = @val";

        /// <summary>
        /// Subclasses supply their rules by overriding this. ValidateDataTable iterates it
        /// directly, so it must return a list rather than null by the time validation runs.
        /// </summary>
        protected virtual List<ColumnConfig<T>> Columns { get; }

        public override void ValidateStructure()
        {
            foreach (var sheet in ExcelUtil.Open(this.LocalFile).Worksheets)
            {
                DataTable table = ExcelUtil.Read(this.LocalFile, sheet.Name);

                this.ValidateDataTable(table);
            }

            CheckIfError();
        }

        /// <summary>
        /// Returns null when the sheet has no such column. A present but empty cell comes back as
        /// an empty string, so callers can tell the two apart.
        /// </summary>
        protected string getValueFromRow(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column))
            {
                return null;
            }

            return row[column].ToString();
        }

        /// <summary>
        /// Null stays null. An empty string becomes null only when the column has EmptyToNull set.
        /// Anything else, including non-string values, is returned as its ToString text.
        /// </summary>
        public static string getValueSave(object val, ColumnConfig<T> column)
        {
            if (val == null)
            {
                return null;
            }

            if (val is string && column.EmptyToNull && string.IsNullOrEmpty(val as string))
            {
                return null;
            }

            return val.ToString();
        }

        /// <summary>
        /// Mandatory only checks that the header exists, while Required checks that no cell under
        /// it is empty. PropertySetter receives the target object, the cell value and this config.
        /// </summary>
        public class ColumnConfig<T1>
        {
            public ColumnConfig(string columnName, Action<T1, object, ColumnConfig<T1>> propertySetter, bool mandatory = false, bool required = false, bool emptyToNull = false, bool uniqueValuesOnly = false, Func<object, bool> valueChecker = null)
            {
                this.ColumnName = columnName;
                this.EmptyToNull = emptyToNull;
                this.Mandatory = mandatory;
                this.Required = required;
                this.UniqueValuesOnly = uniqueValuesOnly;
                this.PropertySetter = propertySetter;
                this.ValueChecker = valueChecker;
            }

            public string ColumnName { get; private set; }
            public bool EmptyToNull { get; private set; }
            public bool Mandatory { get; private set; }
            public bool Required { get; private set; }
            public bool UniqueValuesOnly { get; private set; }
            public Action<T1, object, ColumnConfig<T1>> PropertySetter { get; private set; }
            public Func<object, bool> ValueChecker { get; private set; }
        }

        /// <summary>
        /// Values are loaded at most once per column and shared across checks. Required and
        /// UniqueValuesOnly see all values, including empty ones, while the checker step narrows
        /// them to distinct nonempty values. Example: cells "A", "", "A" give one empty-value error
        /// and one duplicate 'A' error, then the checker runs once with "A". Two empty cells would
        /// also be reported as a duplicate of ''.
        /// </summary>
        public void ValidateDataTable(DataTable table)
        {
            foreach (var column in this.Columns)
            {
                List<string> values = null;

                if (column.Mandatory)
                {
                    CheckColumnExists(table, column.ColumnName);
                }

                if (column.Required)
                {
                    if (values == null)
                    {
                        values = GetAllColumnValues(table, column.ColumnName);
                    }

                    var emptyRows = values.Count(v => string.IsNullOrEmpty(v));

                    if (emptyRows > 0)
                    {
                        this.AddToErrorProcessingMessage($"Sheet '{table.TableName}': mandatory column '{column.ColumnName}' contains {emptyRows} empty values.");
                    }
                }

                if (column.UniqueValuesOnly)
                {
                    if (values == null)
                    {
                        values = GetAllColumnValues(table, column.ColumnName);
                    }

                    // The query is deferred, so Any, Count and the Join each run the grouping
                    // again.
                    var duplicates = values.GroupBy(x => x).Where(group => group.Count() > 1).Select(group => group.Key);

                    if (duplicates.Any())
                    {
                        this.AddToErrorProcessingMessage($"Sheet '{table.TableName}': column '{column.ColumnName}' contains {duplicates.Count()} duplicate value(s): {string.Join(",", duplicates.Select(s => "'" + s + "'"))}.");
                    }
                }

                if (column.ValueChecker != null)
                {
                    if (values == null)
                    {
                        values = GetDistinctNonemptyColumnValues(table, column.ColumnName);
                    }
                    else
                    {
                        // Reuses the values already loaded for earlier checks, so the checker sees
                        // the same distinct nonempty set as a fresh read would give.
                        values = values.Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
                    }

                    foreach (string val in values)
                    {
                        // Each distinct failing value gets its own message. With SQL-backed
                        // checkers this also means one database call per distinct value.
                        if (!column.ValueChecker(val))
                        {
                            this.AddToErrorProcessingMessage($"Sheet '{table.TableName}': column '{column.ColumnName}' contains invalid value(s): '{val}'.");
                        }
                    }
                }
            }
        }
    }
}
