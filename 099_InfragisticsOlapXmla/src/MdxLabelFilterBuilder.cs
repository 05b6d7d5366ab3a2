/*
 * Turns label conditions into one MDX Filter over a level's members. IsSupported admits only the
 * label conditions the filters provider lists. BuildFilterSet makes one test per condition with
 * GetCondition, each on the current member's caption in the level's hierarchy, and joins the tests
 * with AND.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds label filters: the members of a level whose caption meets all conditions of the
    /// filter, e.g. Filter([Date].[Year].MEMBERS, Left([Date].CurrentMember.MEMBER_CAPTION, 2) = "20").
    /// </summary>
    public class MdxLabelFilterBuilder : FiltersBuilder
    {
        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxLabelFilterBuilder"/>.
        /// </summary>
        public MdxLabelFilterBuilder(IList<IHierarchy> rowsHierarchies, IList<IHierarchy> columnsHierarchies, ISupportFilters filtersProvider)
            : base(rowsHierarchies, columnsHierarchies, filtersProvider)
        {
        }

        ///<inheritdoc/>
        protected override bool IsSupported(IFilterExpression filterExpression)
        {
            var expression = filterExpression as LabelConditionExpression;
            // An expression that is not a label condition, or whose condition the provider does
            // not list, is rejected.
            return expression != null && FiltersProvider.SupportedLabelConditions.Contains(expression.Condition);
        }

        ///<inheritdoc/>
        protected override string BuildFilterSet(string levelMembers, IList<IFilterExpression> filterExpressions, ILevel level, IOlapElement olapElement)
        {
            var caption = level.ParentHierarchy.UniqueName + ".CurrentMember.MEMBER_CAPTION";
            // The cast throws if any expression passed in is not a LabelConditionExpression.
            var conditions = filterExpressions.Cast<LabelConditionExpression>().Select(e => GetCondition(caption, e));
            // BeginsWith "20" plus NotEquals "2000" gives Filter(levelMembers, Left(caption, 2) =
            // "20" AND caption <> "2000").
            return "Filter(" + levelMembers + ", " + string.Join(" AND ", conditions) + ")";
        }

        static string GetCondition(string caption, LabelConditionExpression expression)
        {
            // MDX strings are in double quotes, with a quote inside doubled.
            var text = "\"" + expression.Value.Replace("\"", "\"\"") + "\"";
            // The length is taken from the unescaped value, so Left and Right compare as many
            // caption characters as the value has. For ab"c the literal is "ab""c" but the length
            // is 4.
            var length = expression.Value.Length;
            switch (expression.Condition)
            {
                case LabelCondition.Equals:
                    return caption + " = " + text;
                case LabelCondition.NotEquals:
                    return caption + " <> " + text;
                case LabelCondition.BeginsWith:
                    return "Left(" + caption + ", " + length + ") = " + text;
                case LabelCondition.DoesNotBeginWith:
                    return "Left(" + caption + ", " + length + ") <> " + text;
                case LabelCondition.EndsWith:
                    return "Right(" + caption + ", " + length + ") = " + text;
                case LabelCondition.DoesNotEndWith:
                    return "Right(" + caption + ", " + length + ") <> " + text;
                case LabelCondition.Contains:
                    return "InStr(" + caption + ", " + text + ") > 0";
                // Any other condition is handled as does-not-contain: InStr returns 0 when the
                // text is not found in the caption.
                default:
                    return "InStr(" + caption + ", " + text + ") = 0";
            }
        }
    }
}
