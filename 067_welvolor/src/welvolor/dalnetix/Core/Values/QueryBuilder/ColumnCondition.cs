/*
 * Describes one filter condition on a column and converts its CompareType to and from operator
 * text. The two GetOperator overloads are inverses over the same six operators, so "<=" maps to
 * LessOrEqual and back to "<=".
 */
using System;

namespace welvolor.dalnetix.Core.Values.QueryBuilder
{
    public class ColumnCondition
    {
        public string ColumnName { get; set; }

        public Guid ReferenceId { get; set; }
        public CompareType CompareType { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }

        public static string GetOperator(CompareType compare)
        {
            switch (compare)
            {
                case CompareType.Equal: return "=";
                case CompareType.NotEqual: return "!=";
                case CompareType.LessThan: return "<";
                case CompareType.LessOrEqual: return "<=";
                case CompareType.Greater: return ">";
                case CompareType.GreaterOrEqual: return ">=";
                // Any other CompareType value throws ArgumentOutOfRangeException naming the
                // parameter "compare".
                default: throw new ArgumentOutOfRangeException("compare");
            }
        }

        public static CompareType GetOperator(string compare)
        {
            // Matching is exact: null, " = " with spaces or "<>" all reach the default branch and
            // throw.
            switch (compare)
            {
                case "=": return CompareType.Equal;
                case "!=": return CompareType.NotEqual;
                case "<": return CompareType.LessThan;
                case "<=": return CompareType.LessOrEqual;
                case ">": return CompareType.Greater;
                case ">=": return CompareType.GreaterOrEqual;
                default: throw new ArgumentOutOfRangeException("compare");
            }
        }        
    }
}
