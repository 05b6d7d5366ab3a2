/*
 * Adds one typed DataTable column per calculated field of a search configuration and fills it by
 * evaluating each field's equation against each row. The constructor resolves every equation once
 * through SearchConfigBO. AddColumns creates the columns and then calls Calculate for each row.
 * For each field, Evaluate turns bracketed references into literals of that row's values, runs the
 * expression through the calc manager and converts the result to the column's type. Results are
 * cached by target type and substituted expression for the evaluator's lifetime. Calculate reads
 * the target type from the table's column, so AddColumns must run first.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;
using Serilog;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    /// <summary>
    /// Computes calculated search columns with an UltraCalcManager, resolving
    /// each formula reference against its own row.
    /// </summary>
    public sealed class TMFormulaEvaluator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TMFormulaEvaluator>();
        /// <summary>
        /// Matches a bracketed name that contains no brackets itself; group 1 is the name, so
        /// "[Sales]" yields "Sales".
        /// </summary>
        private static readonly Regex Reference = new Regex(@"\[([^\[\]]+)\]", RegexOptions.Compiled);

        /// <summary>
        /// Pairs each calculated field with its equation after ReplaceColumnNumbers; a null
        /// Resolved marks an equation that could not be resolved.
        /// </summary>
        private readonly List<(SearchConfigCalcFieldVO Field, string Resolved)> _fields;
        /// <summary>
        /// Manual frequency keeps the manager from recalculating on its own, so values come only
        /// from the explicit Calculate call in Evaluate.
        /// </summary>
        private readonly UltraCalcManager _engine = new UltraCalcManager { CalcFrequency = CalcFrequency.Manual };

        // computed values are reused across the whole result set: one Calculate() per distinct expression and target type
        private readonly Dictionary<string, object> _results = new Dictionary<string, object>();

        public TMFormulaEvaluator(SearchConfigVO config)
        {
            var cfgBO = new SearchConfigBO(config);
            _fields = config.Fields.OfType<SearchConfigCalcFieldVO>().Select(f =>
            {
                // A throwing equation is logged and kept with a null resolved text, so one bad
                // column neither stops construction nor the other fields.
                try { return (f, cfgBO.ReplaceColumnNumbers(f.Equation, false)); }
                catch (System.Exception ex) { Log.Warning(ex, "Invalid calculated column {Key}: {Equation}", f.Key, f.Equation); return (f, null); }
            }).ToList();
        }

        public IEnumerable<string> Keys => _fields.Select(f => f.Field.Key);

        public bool IsCalculated(string key) => _fields.Any(f => f.Field.Key == key);

        /// <summary>Adds a typed column for every calculated field and fills it for all rows.</summary>
        public void AddColumns(DataTable table)
        {
            foreach (var f in _fields)
            {
                // Removing an existing column first lets the new one take the type from TypeOf;
                // the old cell values are lost.
                if (table.Columns.Contains(f.Field.Key)) table.Columns.Remove(f.Field.Key);
                table.Columns.Add(f.Field.Key, TypeOf(f.Field.Type));
            }
            foreach (DataRow row in table.Rows) Calculate(row);
        }

        /// <summary>Computes the calculated fields of a single row. Invalid results become NULL (DBNull).</summary>
        public void Calculate(DataRow row)
        {
            foreach (var (field, resolved) in _fields)
            {
                // Unresolved fields become DBNull without evaluation; the target type comes from
                // the column, which AddColumns must have created.
                var value = resolved == null ? (object)System.DBNull.Value : Evaluate(resolved, row, row.Table.Columns[field.Key].DataType);
                // Assigns only when the value differs, so cells whose value has not changed are
                // not rewritten.
                if (!Equals(row[field.Key], value)) row[field.Key] = value;
            }
        }

        private object Evaluate(string formula, DataRow row, System.Type type)
        {
            // replace [ColumnName] with the row's value written as a formula literal; unknown references stay
            var expression = Reference.Replace(formula, m =>
                row.Table.Columns.Contains(m.Groups[1].Value) ? Literal(row[m.Groups[1].Value]) : m.Value);

            // The cache key is the target type plus the expression after substitution, so rows with
            // identical referenced values share one result; results are never evicted for the evaluator's
            // lifetime.
            var key = type.FullName + "|" + expression;
            if (_results.TryGetValue(key, out var cached)) return cached;

            object result;
            try
            {
                var value = _engine.Calculate(expression);
                // Errors, nulls and missing values from the engine all become DBNull.
                if (value == null || value.IsError || value.IsNull || value.IsDBNull) result = System.DBNull.Value;
                else if (type == typeof(string)) result = value.ToString(CultureInfo.InvariantCulture);
                else if (type == typeof(System.DateTime)) result = value.IsDateTime ? value.ToDateTime(CultureInfo.InvariantCulture) : System.DateTime.FromOADate(value.ToDouble(CultureInfo.InvariantCulture));
                else
                {
                    var number = value.ToDouble(CultureInfo.InvariantCulture);
                    // NaN and infinity become DBNull; Math.Round rounds halves to even, so 2.5
                    // gives 2 and 3.5 gives 4; a double too large for decimal throws and ends as
                    // DBNull in the catch.
                    result = double.IsNaN(number) || double.IsInfinity(number) ? (object)System.DBNull.Value
                        : type == typeof(int) ? (object)(int)System.Math.Round(number)
                        : type == typeof(decimal) ? (object)(decimal)number : number;
                }
            }
            catch (System.Exception ex)
            {
                Log.Debug(ex, "Formula {Formula} failed", expression);
                result = System.DBNull.Value;
            }

            // Failures are cached too, so a failing expression is not tried again.
            _results[key] = result;
            return result;
        }

        /// <summary>
        /// null and DBNull become 0, strings are quoted with inner quotes doubled (ab"c gives
        /// "ab""c"), bools become 1 or 0, dates become OLE Automation numbers and other
        /// convertibles become round-trip doubles, so 2.5m gives 2.5.
        /// </summary>
        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case System.DBNull _: return "0";
                case string s: return "\"" + s.Replace("\"", "\"\"") + "\"";
                case bool b: return b ? "1" : "0";
                case System.DateTime d: return d.ToOADate().ToString(CultureInfo.InvariantCulture);
                case System.IConvertible c: return System.Convert.ToDouble(c, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                default: return "\"" + value + "\"";
            }
        }

        /// <summary>
        /// Any FieldType other than the four listed maps to int.
        /// </summary>
        private static System.Type TypeOf(FieldType type)
        {
            switch (type)
            {
                case FieldType.String: return typeof(string);
                case FieldType.DateTime: return typeof(System.DateTime);
                case FieldType.Money: return typeof(decimal);
                case FieldType.Double: return typeof(double);
                default: return typeof(int);
            }
        }
    }
}
