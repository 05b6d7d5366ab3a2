/*
 * Builds SQL Server WHERE-clause text from column conditions. Each ColumnCondition becomes one
 * predicate in BuildCondition, with the column name bracket-quoted by QuoteIdentifier and the
 * value written as a single-quoted literal with its quotes doubled. Numeric and date columns are
 * first wrapped by CastColumn, so the comparison runs on converted values instead of raw text.
 * Where then joins the predicates with "and" or "or" inside one pair of parentheses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using welvolor.dalnetix.Core.Values.QueryBuilder;

namespace welvolor.dalnetix.Data.Sql.QueryBuilder
{
    public static class QueryHelper
    {
        /// <summary>
        /// Turns each condition into a predicate and requires all of them to hold; an empty list
        /// gives null through Where.
        /// </summary>
        public static string WhereAll(List<ColumnCondition> conditions)
        {
            return WhereAll(conditions.Select(BuildCondition).ToList());
        }

        /// <summary>
        /// Same as WhereAll, but the predicates are joined with "or".
        /// </summary>
        public static string WhereAny(List<ColumnCondition> conditions)
        {
            return WhereAny(conditions.Select(BuildCondition).ToList());
        }

        /// <summary>
        /// Doubles each single quote so the value cannot end its literal early, e.g. O'Brien
        /// becomes O''Brien; null is returned as null.
        /// </summary>
        private static string EscapeValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Quotes each dot-separated part on its own, first unwrapping a part that is already
        /// bracketed. For example, dbo.[a]]b] gives [dbo] for the first part; the second part is
        /// unwrapped to a]]b, unescaped to a]b and re-escaped, so the result is [dbo].[a]]b].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return string.Join(".", name.Split('.').Select(part =>
            {
                if (part.Length > 1 && part[0] == '[' && part[part.Length - 1] == ']')
                    part = part.Substring(1, part.Length - 2).Replace("]]", "]");
                return "[" + part.Replace("]", "]]") + "]";
            }));
        }

        /// <summary>
        /// The data type is checked first, and the compare type picks among the string and
        /// multivalue forms. Any combination not matched below falls to the plain "column op
        /// 'value'" form at the end.
        /// </summary>
        private static string BuildCondition(ColumnCondition condition)
        {
            string columnName = QuoteIdentifier(condition.ColumnName);

            if (condition.DataType == "integer" || condition.DataType == "double")
            {
                // A decimal comma is turned into a point before escaping, so "1,5" compares as
                // '1.5' against the cast column.
                return CastColumn(columnName, condition.DataType) + " " + ColumnCondition.GetOperator(condition.CompareType) + " '" +
                       EscapeValue(condition.Value.Replace(",", ".")) + "'";
            }

            else if (condition.DataType == "date")
            {
                return CastColumn(columnName, condition.DataType) + " " +
                       ColumnCondition.GetOperator(condition.CompareType) + " '" + EscapeValue(condition.Value) + "'";
            }

            else if (condition.DataType == "multivalue" &&
                     (condition.CompareType == CompareType.ValueExactMatch ||
                      condition.CompareType == CompareType.ValueExactDoesntMatch ||
                      condition.CompareType == CompareType.ValueMatch ||
                      condition.CompareType == CompareType.ValueDoesntMatch))
            {
                string queryValue = "";
                // The column is wrapped in pipes and each ';'-separated value is matched as a
                // whole pipe-delimited item. For example, "a;b" on [Tags] gives '|'+[Tags]+'|'
                // like ('%|a|%') OR '|'+[Tags]+'|' like ('%|b|%').
                foreach (string detailValue in condition.Value.Split(';'))
                {
                    if(queryValue == "")
                        queryValue += "'|'+" + columnName + "+'|' like ('%|" + EscapeValue(detailValue) + "|%')";
                    else
                        queryValue += " OR '|'+" + columnName + "+'|' like ('%|" + EscapeValue(detailValue) + "|%')";
                }

                // The exact and non-exact forms build the same pattern; only the two "doesn't
                // match" types add the leading not.
                bool negate = condition.CompareType == CompareType.ValueExactDoesntMatch ||
                              condition.CompareType == CompareType.ValueDoesntMatch;
                return (negate ? " not" : "") + " ("+queryValue+") ";
            }

            else if (condition.DataType == "string" && condition.CompareType == CompareType.Contains)
            {
                // Contains becomes a like pattern with % on both sides of the escaped value.
                return columnName + " like ('%" + EscapeValue(condition.Value) + "%')";
            }

            return columnName + " " + ColumnCondition.GetOperator(condition.CompareType) + " '" +
                   EscapeValue(condition.Value) + "'";
        }

        /// <summary>
        /// The numeric forms have a case without an else, so text that isnumeric rejects becomes
        /// NULL, and the comparison on that row is not true.
        /// </summary>
        public static string CastColumn(string columnName, string type)
        {
            switch (type)
            {
                case "integer":
                    // Casting to money first lets decimal text such as '12.50' reach int, which a
                    // direct cast from a string to int rejects.
                    return string.Format("case when isnumeric({0})=1 then cast(cast({0} as money) as int) end",
                        columnName);
                case "double":
                    return string.Format("case when isnumeric({0})=1 then cast(cast({0} as money) as float) end",
                        columnName);
                case "date":
                case "datetime":
                    // An empty string maps to NULL before the datetime cast, so blank cells are
                    // not cast.
                    return string.Format("case when {0} = '' then NULL else cast({0} as datetime) end", columnName);
                default:
                    return columnName;
            }
        }

        public static string WhereAll(List<string> subqueries)
        {
            return Where(true, subqueries);
        }

        public static string WhereAny(List<string> subqueries)
        {
            return Where(false, subqueries);
        }

        /// <summary>
        /// Returns null for a null or empty list, otherwise a parenthesised group such as (p1 and
        /// p2).
        /// </summary>
        private static string Where(bool and, List<string> subqueries)
        {
            if (subqueries == null || !subqueries.Any())
                return null;

            var queryBuilder = new StringBuilder("(");
            foreach (string query in subqueries)
            {
                // Only the opening "(" is in the builder before the first predicate, so the
                // joining word goes in front of every predicate except the first.
                if (queryBuilder.Length > 1)
                    queryBuilder.Append(" " + (and ? "and" : "or") + " ");

                queryBuilder.Append(query);
            }

            queryBuilder.Append(")");
            return queryBuilder.ToString();
        }
    }
}
