/*
 * Turns value conditions into one MDX Filter over a level's members, tested on the measure named
 * by olapElement's unique name. IsSupported admits only the value conditions the filters provider
 * lists. BuildFilterSet joins the comparisons made by GetCondition with AND.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds value filters: the members of a level whose measure value meets all conditions of the
    /// filter, e.g. Filter([Date].[Year].MEMBERS, [Measures].[Sales] &gt; 100).
    /// </summary>
    public class MdxValueFiltersBuilder : FiltersBuilder
    {
        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxValueFiltersBuilder"/>.
        /// </summary>
        public MdxValueFiltersBuilder(IList<IHierarchy> rowsHierarchies, IList<IHierarchy> columnsHierarchies, ISupportFilters filtersProvider)
            : base(rowsHierarchies, columnsHierarchies, filtersProvider)
        {
        }

        ///<inheritdoc/>
        protected override bool IsSupported(IFilterExpression filterExpression)
        {
            var expression = filterExpression as ValueConditionExpression;
            return expression != null && FiltersProvider.SupportedValueConditions.Contains(expression.Condition);
        }

        ///<inheritdoc/>
        protected override string BuildFilterSet(string levelMembers, IList<IFilterExpression> filterExpressions, ILevel level, IOlapElement olapElement)
        {
            var measure = olapElement.UniqueName;
            var conditions = filterExpressions.Cast<ValueConditionExpression>().Select(e => GetCondition(measure, e));
            return "Filter(" + levelMembers + ", " + string.Join(" AND ", conditions) + ")";
        }

        static string GetCondition(string measure, ValueConditionExpression expression)
        {
            // The invariant culture keeps the decimal separator a period whatever the thread
            // culture, so 1234.5 stays 1234.5 in the MDX text.
            var value = expression.Value.ToString(CultureInfo.InvariantCulture);
            // UpperValue is formatted for every condition, though only the two range conditions
            // use it.
            var upperValue = expression.UpperValue.ToString(CultureInfo.InvariantCulture);
            switch (expression.Condition)
            {
                case ValueCondition.Equals:
                    return measure + " = " + value;
                case ValueCondition.NotEquals:
                    return measure + " <> " + value;
                case ValueCondition.GreaterThan:
                    return measure + " > " + value;
                case ValueCondition.GreaterThanOrEqual:
                    return measure + " >= " + value;
                case ValueCondition.LessThan:
                    return measure + " < " + value;
                case ValueCondition.LessThanOrEqual:
                    return measure + " <= " + value;
                case ValueCondition.Between:
                    // The parentheses keep each range test grouped when it is joined with other
                    // conditions by AND. Between 10 and 20 on [Measures].[Sales] gives
                    // ([Measures].[Sales] >= 10 AND [Measures].[Sales] <= 20).
                    return "(" + measure + " >= " + value + " AND " + measure + " <= " + upperValue + ")";
                // Any other condition is handled as outside the range: a value of 10 and an upper
                // value of 20 keep members below 10 or above 20.
                default:
                    return "(" + measure + " < " + value + " OR " + measure + " > " + upperValue + ")";
            }
        }
    }
}
