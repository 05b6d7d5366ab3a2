/*
 * Moves grid layout between a saved search configuration and an SfMultiSortGrid in both
 * directions. ApplyConfig hides every column, then shows, captions, sizes, filters and orders the
 * columns of the visible fields, moves frozen columns to the left and rebuilds grouping, all
 * inside one BeginUpdate/EndUpdate pair. PopulateConfig and UpdateConfig read the grid's current
 * state back into field objects, and UpdateConfig also saves it for the configuration's first
 * user. Filters pass through the FilterTypes table both ways: ApplyFilter and ConvertValue turn
 * stored operator names and string values into grid predicates, and CreateFilter turns predicates
 * back into names and type names.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Serilog;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public static class SfGridConfig
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SfGridConfig));

        public static void ApplyConfig(SfMultiSortGrid grid, SearchConfigVO cfg)
        {
            SearchConfigBO bo = new SearchConfigBO(cfg);

            var fields = bo.getVisibleFields();
            // The order after this sort decides which position each column gets in the loop below.
            fields.Sort(new SearchConfigFieldVO.FieldSortColumnPositionIndexComparer());

            // Every change up to EndUpdate is batched, so the grid does not redraw once per
            // column.
            grid.BeginUpdate();
            try
            {
                foreach (GridColumn col in grid.Columns)
                {
                    // Columns are hidden first so that any column with no visible field in the
                    // configuration stays hidden.
                    col.IsHidden = true;
                }

                // skip fields the grid has no column for and fields already applied
                int visiblePosition = 0;
                var appliedKeys = new HashSet<string>();
                foreach (SearchConfigFieldVO field in fields)
                {
                    // HashSet.Add returns false for a key already seen, so when a key appears
                    // twice only its first field is applied.
                    if (!grid.ColumnExists(field.Key) || !appliedKeys.Add(field.Key))
                    {
                        continue;
                    }

                    if (field.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DATE)
                    {
                        grid.SetColumnFormat(field.Key, "d");
                    }

                    if (field.Key == "LINK_0600")
                    {
                        grid.SetColumnHyperlink(field.Key);
                    }

                    GridColumn col = grid.GetColumn(field.Key);
                    col.HeaderText = field.Caption;
                    // Either flag hides the column, yet it still takes a position below.
                    col.IsHidden = field.Hidden || field.HiddenFromGrid;
                    if (field.Width > 0)
                    {
                        col.Width = field.Width;
                    }
                    if (field.Filter != null)
                    {
                        ApplyFilter(col, field.Filter);
                    }
                    // Positions count only applied fields, hidden ones included: for fields A, B
                    // (no column), C, A gets 0 and C gets 1.
                    grid.SetColumnPosition(field.Key, visiblePosition++);
                }

                // frozen columns always come left of all the regular columns
                List<SearchConfigFieldVO> frozenFields = fields.Where(f => f.FixedHeader && !grid.GetColumn(f.Key)?.IsHidden == true).ToList();
                for (int i = 0; i < frozenFields.Count; i++)
                {
                    // Frozen fields move to 0..n-1 in their sorted order. With frozen C and E
                    // among A..E, C goes to 0 and E to 1, and the other columns shift right.
                    grid.SetColumnPosition(frozenFields[i].Key, i);
                }
                grid.FrozenColumnCount = frozenFields.Count;

                // Previous sorts and groups are dropped; sorts are not restored from the
                // configuration.
                grid.Grid.SortColumnDescriptions.Clear();
                grid.Grid.GroupColumnDescriptions.Clear();

                // Order of GroupByIndex gives the nesting order (first one is outermost)
                foreach (SearchConfigFieldVO field in fields.Where(f => f.GroupByIndex >= 0 && grid.ColumnExists(f.Key)).OrderBy(f => f.GroupByIndex.Value))
                {
                    // The drop area is shown only when at least one grouping is restored.
                    grid.ShowGroupDropArea = true;
                    grid.GroupBy(field.Key);
                }
            }
            finally
            {
                // In finally, so the grid leaves update mode even when a step above throws.
                grid.EndUpdate();
            }

            // Runs after EndUpdate, so the predicates added by ApplyFilter take effect on the
            // rows.
            grid.Grid.View?.RefreshFilter(false); // apply the restored filters
        }

        // saved operator names -> grid filter types
        private static readonly Dictionary<string, FilterType> FilterTypes = new Dictionary<string, FilterType>(System.StringComparer.OrdinalIgnoreCase)
        {
            ["Equals"] = FilterType.Equals,
            ["NotEquals"] = FilterType.NotEquals,
            ["LessThan"] = FilterType.LessThan,
            ["LessThanOrEqualTo"] = FilterType.LessThanOrEqual,
            ["GreaterThan"] = FilterType.GreaterThan,
            ["GreaterThanOrEqualTo"] = FilterType.GreaterThanOrEqual,
            ["StartsWith"] = FilterType.StartsWith,
            ["DoesNotStartWith"] = FilterType.NotStartsWith,
            ["EndsWith"] = FilterType.EndsWith,
            ["DoesNotEndWith"] = FilterType.NotEndsWith,
            ["Contains"] = FilterType.Contains,
            ["DoesNotContain"] = FilterType.NotContains
        };

        // Replaces the column filter with the saved set
        private static void ApplyFilter(GridColumn column, IEnumerable<GridColumnFilter> filters)
        {
            // Existing predicates are removed first, so the saved set replaces them rather than
            // being added to them.
            column.FilterPredicates.Clear();
            foreach (GridColumnFilter filter in filters)
            {
                if (filter.Conditions == null)
                {
                    continue;
                }
                // Only "Or", in any case, joins with Or; null or any other text gives And.
                PredicateType joinType = string.Equals(filter.LogicalOperator, "Or", System.StringComparison.OrdinalIgnoreCase)
                    ? PredicateType.Or
                    : PredicateType.And;
                foreach (ColumnFilterCondition condition in filter.Conditions)
                {
                    // An unknown or null operator drops only that condition; the others of the
                    // filter are kept.
                    if (condition.Operator == null || !FilterTypes.TryGetValue(condition.Operator, out FilterType filterType))
                    {
                        Log.Warning("Filter {Operator} of column {Column} is not supported by the grid", condition.Operator, column.MappingName);
                        continue;
                    }
                    object value = ConvertValue(condition.CompareValue, condition.CompareValueType);
                    column.FilterPredicates.Add(new FilterPredicate
                    {
                        FilterType = filterType,
                        FilterValue = value,
                        PredicateType = joinType,
                        FilterBehavior = value is string ? FilterBehavior.StringTyped : FilterBehavior.StronglyTyped
                    });
                }
            }
        }

        // Saved values come back as strings; the stored type name turns them into typed values again
        private static object ConvertValue(object value, string typeName)
        {
            // Non-string values and values with no type name are returned unchanged.
            if (!(value is string text) || string.IsNullOrEmpty(typeName))
            {
                return value;
            }
            // A name such as "System.Int32" resolves; an unknown name gives null and the string is
            // kept.
            System.Type type = System.Type.GetType(typeName);
            if (type == null || type == typeof(string))
            {
                return value;
            }
            try
            {
                // Guid needs its own parse because Convert.ChangeType cannot turn a string into
                // one. Invariant culture means "1.5" with type System.Double gives 1.5 in any UI
                // language.
                return type == typeof(System.Guid)
                    ? (object)System.Guid.Parse(text)
                    : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (System.Exception)
            {
                // A value that does not parse keeps its string, so the filter still loads and
                // compares it as text.
                return value;
            }
        }

        // Stores the column positions and widths of the grid in the user's own configuration
        public static void UpdateConfig(SfMultiSortGrid grid, SearchConfigVO cfg, UserVO changeUser)
        {
            // Shared configurations and ones with no user are never written.
            if (cfg == null || cfg.IsShared || !cfg.Users.Any())
            {
                return;
            }

            // Only the first user's configuration receives the layout.
            SearchConfigUserBO userBO = new SearchConfigUserBO(cfg.Users[0]);
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                GridColumn col = grid.Columns[i];
                SearchConfigFieldVO field = userBO.ConfigBO.getFieldByKey(col.MappingName);
                if (field != null)
                {
                    // The position is the column's index in grid.Columns, and the width is
                    // ActualWidth rounded, so 120.6 is stored as 121.
                    field.ColumnPositionIndex = i;
                    field.Width = (int)System.Math.Round(col.ActualWidth);
                }
            }

            // Without a changeUser the values are set on the fields but Save is not called.
            if (changeUser != null)
            {
                userBO.Save(changeUser);
            }
        }

        public static void PopulateConfig(SfMultiSortGrid grid, SearchConfigVO cfg)
        {
            // Group order becomes GroupByIndex: grouping by B, then A gives B 0 and A 1, matching
            // the outermost-first order ApplyConfig reads.
            List<string> groupedColumns = grid.Grid.GroupColumnDescriptions
                .Select(g => g.ColumnName)
                .ToList();

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                GridColumn column = grid.Columns[i];
                SearchConfigFieldVO field = cfg.Fields.FirstOrDefault(f => f.Key == column.MappingName);
                if (field != null)
                {
                    int groupIndex = groupedColumns.IndexOf(column.MappingName);
                    field.Hidden = column.IsHidden && groupIndex < 0; // grouped columns stay visible in the grid
                    field.ColumnPositionIndex = i;
                    // Relies on frozen columns being leftmost, as ApplyConfig places them.
                    field.FixedHeader = i < grid.FrozenColumnCount;
                    // Fields that are not grouped have their GroupByIndex cleared.
                    field.GroupByIndex = groupIndex >= 0 ? groupIndex : (int?)null;
                    GridColumnFilter filter = CreateFilter(column);
                    // A field keeps at most one filter; a column without predicates clears any
                    // saved filter.
                    field.Filter = filter != null ? new List<GridColumnFilter> { filter } : null;
                }
            }
        }

        // The join type of the first predicate stands for the whole column; each condition keeps
        // the type name of its value
        private static GridColumnFilter CreateFilter(GridColumn column)
        {
            if (column.FilterPredicates.Count == 0)
            {
                return null;
            }
            // OrElse is stored as Or too; all other join types are stored as And.
            string joinOperator = column.FilterPredicates[0].PredicateType is PredicateType.Or or PredicateType.OrElse ? "Or" : "And";
            var filter = new GridColumnFilter(column.MappingName, joinOperator, column.MappingName)
            {
                Conditions = new List<ColumnFilterCondition>()
            };
            foreach (FilterPredicate predicate in column.FilterPredicates)
            {
                // Reverse lookup in FilterTypes; each filter type there has one name, and a
                // predicate whose type has none is dropped.
                string operatorName = FilterTypes.FirstOrDefault(t => t.Value == predicate.FilterType).Key;
                if (operatorName == null)
                {
                    continue;
                }
                // The type name, such as "System.Int32", is what ConvertValue later passes to
                // Type.GetType; a null value stores a null name, so it comes back unconverted.
                filter.Conditions.Add(new ColumnFilterCondition(column.MappingName, predicate.FilterValue, predicate.FilterValue?.GetType().ToString(), operatorName));
            }
            // Null when no predicate could be named, so an empty filter is not stored.
            return filter.Conditions.Count > 0 ? filter : null;
        }
    }
}
