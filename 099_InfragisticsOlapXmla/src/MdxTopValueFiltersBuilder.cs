using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds top value filters: the top or bottom members of a level by a measure, by count,
    /// percent or sum, e.g. TopCount([Date].[Year].MEMBERS, 10, [Measures].[Sales]). Several
    /// conditions of one filter apply one after another.
    /// </summary>
    public class MdxTopValueFiltersBuilder : FiltersBuilder
    {
        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxTopValueFiltersBuilder"/>.
        /// </summary>
        public MdxTopValueFiltersBuilder(IList<IHierarchy> rowsHierarchies, IList<IHierarchy> columnsHierarchies, ISupportFilters filtersProvider)
            : base(rowsHierarchies, columnsHierarchies, filtersProvider)
        {
        }

        ///<inheritdoc/>
        protected override bool IsSupported(IFilterExpression filterExpression)
        {
            var expression = filterExpression as TopValueConditionExpression;
            return expression != null && FiltersProvider.SupportedTopValueConditions.Contains(expression.Condition);
        }

        ///<inheritdoc/>
        protected override string BuildFilterSet(string levelMembers, IList<IFilterExpression> filterExpressions, ILevel level, IOlapElement olapElement)
        {
            var set = levelMembers;
            foreach (TopValueConditionExpression expression in filterExpressions)
            {
                // The condition is named after its MDX function (TopCount, BottomPercent, ...).
                set = expression.Condition + "(" + set + ", " + expression.Value.ToString(CultureInfo.InvariantCulture) + ", " + olapElement.UniqueName + ")";
            }
            return set;
        }
    }
}
