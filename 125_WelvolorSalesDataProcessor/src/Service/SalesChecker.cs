using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Text;
using Welvolor.Dalnetix.Common.Providers.ConnectionStringProvider;
using Welvolor.SalesDataProcessor.Domain.Dto;

namespace Welvolor.SalesDataProcessor.Service
{
    /// <summary>
    /// Allows to check processed sales data against the history
    /// </summary>
    public static class SalesChecker
    {
        /// <summary>
        /// Maps SalesData property names to column names of T5000_SALESDATA; only these keys can be
        /// used for grouping, anything else throws.
        /// </summary>
        static readonly Dictionary<string, string> fields = new Dictionary<string, string>
        {
            { "Count",                  "COUNT_5000" },
            { "Institution",            "VDL_0012_INSTITUTION" },
            { "Sukl",                   "SUKL_0600_PRODUCT" },
            { "Lok",                    "LOK_5000" },
            { "Distrib",                "DISTRIB_5000" },
            { "Revenue",                "VOLUME_5000" },
        };

        /// <summary>
        /// Returns field name in the result set for given property
        /// </summary>
        /// <param name="name">Name of property, as defined in SalesData</param>
        /// <param name="useBrackets">Indicates whether the name should be encapsulated with brackets</param>
        /// <returns></returns>
        public static string TranslateFieldName(string name, bool useBrackets)
        {
            // Unknown names throw rather than pass through, so only mapped column names ever reach
            // the SQL text.
            if (!fields.TryGetValue(name, out var translated))
                throw new ApplicationException($"Field name '{name}' is unknown");
            if (!useBrackets)
                return translated;
            return $"[{translated}]";
        }

        /// <summary>
        /// Steps back day by day to the Monday on or before the date; a Monday is returned
        /// unchanged, so at most six steps.
        /// </summary>
        private static DateTime GetMonday(DateTime date)
        {
            while (date.DayOfWeek != DayOfWeek.Monday)
            {
                date = date.AddDays(-1);
            }

            return date;
        }

        /// <summary>
        /// Makes listing of group fields if set by parameter groupBy
        /// Adds brackets if needed.
        /// </summary>
        /// <param name="groupBy"></param>
        /// <returns></returns>
        private static string MakeFields(IEnumerable<string> groupBy)
        {
            return String.Join(", ", groupBy.Select(g => TranslateFieldName(g, true)).ToArray());
        }


        /// <summary>
        /// Creates CASE statements for processed days in history
        /// </summary>
        /// <param name="date"></param>
        /// <param name="numberOfPastWeeks"></param>
        /// <returns></returns>
        private static string MakeSumCases(DateTime date, int numberOfPastWeeks)
        {
            DateTime mondayDate = GetMonday(date);
            StringBuilder sb = new StringBuilder();
            // One pair of columns per week: index 0 is the current week, 1 to numberOfPastWeeks go
            // back in time. With 2 history weeks and date 2024-03-13 this gives weeks starting
            // 03-11, 03-04 and 02-26.
            for (int i = 0; i < numberOfPastWeeks + 1; i++)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                // Both sums share the same week range; ELSE NULL makes a week without rows yield
                // NULL instead of 0, which the reader maps to a null Volume or Count.
                sb.AppendFormat("SUM(CASE WHEN [DATE_5000] BETWEEN '{0}' AND '{1}' THEN [VOLUME_5000] ELSE NULL END) AS VOL{2}," +
                    "SUM(CASE WHEN [DATE_5000] BETWEEN '{0}' AND '{1}' THEN [COUNT_5000] ELSE NULL END) AS CNT{2}",
                    mondayDate.ToString("yyyy-MM-dd"), mondayDate.AddDays(6).ToString("yyyy-MM-dd"), i);
                // Moves to the previous week's Monday, so the ranges never overlap and together
                // cover the span of MakeWhere.
                mondayDate = mondayDate.AddDays(-7);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads check results for the week of the given day and its history, grouped by the given fields
        /// </summary>
        /// <param name="groupBy"></param>
        /// <param name="dayWithinWeek"></param>
        /// <returns></returns>
        public static List<CheckResult> CheckSalesData(string[] groupBy, DateTime dayWithinWeek, int historyWeeks)
        {

            List<CheckResult> checkResults = new List<CheckResult>();
            // The connection, command and reader are disposed in reverse order when the method
            // returns.
            using var connection = new SqlConnection(ConnectionProviderManager.GetDefaultProvider().GetConnectionStringMain());
            connection.Open();
            // The same field list is used in SELECT and GROUP BY, as SQL Server requires for
            // non-aggregated columns; groupBy must not be empty or the SQL is invalid.
            using var cmd = new SqlCommand($@"select {MakeFields(groupBy)},
                        {MakeSumCases(dayWithinWeek, historyWeeks)}
                        from T5000_SALESDATA
                        where {MakeWhere(dayWithinWeek, historyWeeks)}
                        group by {MakeFields(groupBy)}", connection);
            using var reader = cmd.ExecuteReader();
            // Without rows an empty list is returned, never null.
            if (reader.HasRows)
            {
                while (reader.Read())
                    checkResults.Add(FromDataReader(reader));
            }
            return checkResults;
        }

        /// <summary>
        /// Makes WHERE clause with dates
        /// </summary>
        /// <param name="dayWithinWeek"></param>
        /// <param name="historyWeeks"></param>
        /// <returns></returns>

        private static string MakeWhere(DateTime dayWithinWeek, int historyWeeks)
        {

            // Covers from the Monday historyWeeks weeks back to the Sunday of the current week,
            // matching the CASE ranges exactly; e.g. 2 weeks before 2024-03-13 gives 2024-02-26 to
            // 2024-03-17.
            return $" [DATE_5000] BETWEEN '{GetMonday(dayWithinWeek).AddDays(-7 * historyWeeks).ToString("yyyy-MM-dd")}' AND '{GetMonday(dayWithinWeek).AddDays(6).ToString("yyyy-MM-dd")}'";
        }

        /// <summary>
        /// Converts data reader just to extra properties.
        /// Columns for VOL{i} and CNT{i} are supposed (missing columns will lead to null values)
        /// </summary>
        /// <param name="reader">DataReader</param>

        private static CheckResult FromDataReader(SqlDataReader reader)
        {
            var res = new CheckResult();
            res.Result = new VolumeAndCount();
            List<VolumeAndCount> ldr = new List<VolumeAndCount>();

            //fixed columns for current week
            res.Result.Volume = (double?)GetColumnValue(reader, "VOL0");
            res.Result.Count = (int?)GetColumnValue(reader, "CNT0");
            // Grouping columns not selected read as null, which turns into an empty string here;
            // Sukl stays a nullable int.
            res.Distrib = ((int?)GetColumnValue(reader, TranslateFieldName("Distrib", false))).ToString();
            res.Institution = ((int?)GetColumnValue(reader, TranslateFieldName("Institution", false))).ToString();
            res.Lok = ((short?)GetColumnValue(reader, TranslateFieldName("Lok", false))).ToString();
            res.Sukl = (int?)GetColumnValue(reader, TranslateFieldName("Sukl", false));

            //columns for previous weeks
            for (int stepsBack = 1; ; stepsBack++)
            {
                var cntField = $"CNT{stepsBack}";
                var volField = $"VOL{stepsBack}";
                int? Cnt = null;
                double? Vol = null;

                var idx = reader.FieldExists(cntField);
                if (idx < 0)
                    break;
                // The casts assume the SUM of COUNT_5000 is int and of VOLUME_5000 is float in
                // SQL.
                if (!reader.IsDBNull(idx))
                    Cnt = (int)reader[idx];

                idx = reader.FieldExists(volField);
                if (idx < 0)
                    break;
                if (!reader.IsDBNull(idx))
                    Vol = (double)reader[idx];
                ldr.Add(new VolumeAndCount
                {
                    Count = Cnt,
                    Volume = Vol
                });
            }
            res.LastResults = ldr;
            return res;
        }

        /// <summary>
        /// Returns null both for a missing column and for a DB NULL, so callers cannot tell these
        /// apart.
        /// </summary>
        private static object GetColumnValue(System.Data.IDataReader reader, string columnName)
        {
            var idx = reader.FieldExists(columnName);
            if (idx >= 0)
            {
                var value = reader[idx];
                if ((value is not DBNull))
                {
                    return value;
                }
            }
            return null;
        }
    }
}
