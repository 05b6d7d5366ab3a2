/*
 * Extends the base slicer provider so that each slicer axis it creates also carries advanced
 * filter parts built from the data source's filter expressions. CreateAxis takes the axis from the
 * base class and then creates a fresh AdvancedFilterBuilder. That builder reads the filterable row
 * and column items of the current state and sets up one builder for each condition kind the source
 * supports (top value, value, label). It then groups the provider's filter expressions by type,
 * level and group, routes each group to the builder that accepts its hierarchy, and collects the
 * MDX elements all builders emit. Only an axis that implements IMdxExtendedFilterInfo receives
 * those elements, which MdxQueryBuilder nests as subselects in its FROM clause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class for creation a slicer in OLAP grid, where user can conduct preliminary filtering of data.
    /// </summary>
    public class MdxSlicerAxisProvider : MdxSlicerAxisProviderBase
    {
        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxSlicerAxisProvider"/>.
        /// </summary>
        /// <param name="dataSourceBase">The data source base.</param>
        /// <param name="sourceState">Current state of data source.</param>
        /// <param name="mdxSettings">Settings of this class.</param>
        public MdxSlicerAxisProvider(XmlaDataSource dataSourceBase, DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings)
            : this(dataSourceBase, sourceState, mdxSettings, null)
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxSlicerAxisProvider"/>.
        /// </summary>
        /// <param name="dataSourceBase">The data source base.</param>
        /// <param name="sourceState">Current state of data source.</param>
        /// <param name="mdxSettings">Settings of this class.</param>
        /// <param name="slicers">Collection of alternative pivot data slicers.</param>
        public MdxSlicerAxisProvider(XmlaDataSource dataSourceBase,  DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings, IEnumerable<IPivotDataSlicer> slicers)
            : base(sourceState, mdxSettings, slicers)
        {
            // The same object is passed to AdvancedFilterBuilder in CreateAxis as the
            // ISupportFilters provider.
            DataSource = dataSourceBase;
        }

        /// <summary>
        /// Gets data source for this instance of provider.
        /// </summary>
        public XmlaDataSource DataSource { get; private set; }

        /// <summary>
        /// Creates axis with given index.
        /// </summary>
        /// <param name="axisIndex">Index of axis.</param>
        public override IMdxAxis CreateAxis(int axisIndex)
        {
            IMdxAxis res = base.CreateAxis(axisIndex);

            // A new builder is created on every call, so the filter parts follow the current state
            // and the current filter expressions.
            AdvancedFilterBuilder filterBuilder = new AdvancedFilterBuilder(SourceState, DataSource);
            // This is null when the provider has no filter expressions, and in that case the axis
            // receives null.
            IList<IMdxElement> filtersElements = filterBuilder.GetFilterParts();
            // An axis that does not implement the extended interface gets no filter parts, and the
            // list built above is discarded.
            IMdxExtendedFilterInfo filterInfo = res as IMdxExtendedFilterInfo;
            if (filterInfo != null)
                filterInfo.FilterElements = filtersElements;

            return res;
        }

        #region AdvancedFilterBuilder Class

        /// <summary>
        /// Turns filter expressions into MDX filter elements for one snapshot of the data source
        /// state; it is used once per CreateAxis call.
        /// </summary>
        private class AdvancedFilterBuilder
        {
            DataSourceBase.DataSourceState _dataSourceState;
            /// <summary>
            /// Holds at most one builder of each kind, in the order top value, value, label. Their
            /// parts are emitted in this same order at the end of GetFilterParts.
            /// </summary>
            IList<FiltersBuilder> _builders;

            private Infragistics.Olap.Data.ISupportFilters FiltersProvider { get; set; }

            public AdvancedFilterBuilder(DataSourceBase.DataSourceState dataSourceState, Infragistics.Olap.Data.ISupportFilters filtersProvider)
            {
                _builders = new List<FiltersBuilder>();
                // Only items that are IFilterViewModel contribute hierarchies, and these lists are
                // handed to each builder.
                var rowsHierarchies = dataSourceState.Rows.OfType<IFilterViewModel>().Select(fvm => fvm.Hierarchy).ToList();
                var columnsHierarchies = dataSourceState.Columns.OfType<IFilterViewModel>().Select(fvm => fvm.Hierarchy).ToList();

                // A builder is added only when the provider lists at least one condition of its
                // kind. For a kind that is not supported, GetBuilderForHierarchy finds nothing and
                // the matching groups are skipped.
                if (filtersProvider.SupportedTopValueConditions.Count() > 0)
                    _builders.Add(new MdxTopValueFiltersBuilder(rowsHierarchies, columnsHierarchies, filtersProvider));
                if (filtersProvider.SupportedValueConditions.Count() > 0)
                    _builders.Add(new MdxValueFiltersBuilder(rowsHierarchies, columnsHierarchies, filtersProvider));
                if (filtersProvider.SupportedLabelConditions.Count() > 0)
                    _builders.Add(new MdxLabelFilterBuilder(rowsHierarchies, columnsHierarchies, filtersProvider));

                _dataSourceState = dataSourceState;
                this.FiltersProvider = filtersProvider;
            }

            /// <summary>
            /// Returns the first builder of type T whose VerifyHierarchy accepts the hierarchy.
            /// When none does, it returns null and the caller skips the group.
            /// </summary>
            T GetBuilderForHierarchy<T>(Infragistics.Olap.Data.IHierarchy hierarchy) where T : FiltersBuilder
            {
                foreach (var builder in _builders.OfType<T>())  
                    if (builder.VerifyHierarchy(hierarchy))
                        return builder;

                return default(T);
            }

            public IList<IMdxElement> GetFilterParts()
            {
                // With no filter expressions there is nothing to build, and null is returned
                // instead of an empty list.
                if (this.FiltersProvider.FilterExpressions == null)
                    return null;

                var dataSourceItems = new List<IFilterViewModel>();
                if (_dataSourceState.Rows != null)
                    dataSourceItems.AddRange(_dataSourceState.Rows.OfType<IFilterViewModel>());
                if (_dataSourceState.Columns != null)
                    dataSourceItems.AddRange(_dataSourceState.Columns.OfType<IFilterViewModel>());

                bool measuresInFilterAreNotSupported = false;
                // If any row or column hierarchy has no All member and at most one level (for
                // example AllMember null with Levels.Count 1), value-condition expressions are
                // never grouped and so produce no parts. Label conditions are not affected, and an
                // empty item list leaves the flag false.
                if (dataSourceItems.Select(vm => vm.Hierarchy).Where(h => h.AllMember == null && h.Levels.Count <= 1).Any())
                {
                    measuresInFilterAreNotSupported = true;
                }

                IList<FilterExpressionsGroupBase> filterExpressionsGroups = new List<FilterExpressionsGroupBase>();
                foreach (IFilterExpression filterExpression in this.FiltersProvider.FilterExpressions)
                {
                    Type expressionType = filterExpression.GetType();
                    // An expression joins an existing group only when its runtime type, level and
                    // group all match. For example, two ValueConditionExpression items on the same
                    // level and group share one group, while a TopValueConditionExpression on that
                    // level gets a group of its own.
                    var area = filterExpressionsGroups.FirstOrDefault(eg => (eg.ExpressionsType == expressionType && eg.Level == filterExpression.Level && eg.FilterExpressionGroup == filterExpression.Group));
                    if (area == null)
                    {
                        if (typeof(ValueConditionExpressionBase).IsAssignableFrom(expressionType) && !measuresInFilterAreNotSupported)
                        {
                            ValueConditionExpressionBase valueConditionExpressionBase = (ValueConditionExpressionBase)filterExpression;
                            area = new FilterExpressionsGroup<Infragistics.Olap.Data.IMeasure>(filterExpression.Level,
                                valueConditionExpressionBase.Measure, filterExpression.Group, expressionType);
                        }

                        if (typeof(LabelConditionExpression).IsAssignableFrom(expressionType))
                        {
                            LabelConditionExpression labelExpression = (LabelConditionExpression)filterExpression;
                            // For a label group, the OLAP element is the hierarchy that owns the
                            // label's level, and this hierarchy later selects the label builder.
                            area = new FilterExpressionsGroup<Infragistics.Olap.Data.IHierarchy>(filterExpression.Level,
                                labelExpression.Level.ParentHierarchy, filterExpression.Group, expressionType);
                        }

                        // Expressions of any other type, and value conditions while the flag is
                        // set, leave area null and are dropped.
                        if (area != null)
                            filterExpressionsGroups.Add(area);
                    }

                    if (area != null)
                        area.FilterExpressions.Add(filterExpression);
                }

                // The index advances only when a builder accepts a group, so accepted groups are
                // numbered 0, 1, 2 and so on without gaps, even when other groups are skipped.
                int index = 0;
                foreach (var group in filterExpressionsGroups)
                {
                    if (typeof(ValueConditionExpressionBase).IsAssignableFrom(group.ExpressionsType))
                    {
                        FilterExpressionsGroup<Infragistics.Olap.Data.IMeasure> valueFilterExpressionGroup = (FilterExpressionsGroup<Infragistics.Olap.Data.IMeasure>)group;
                        FiltersBuilder builder = null;
                        // Only the exact types TopValueConditionExpression and
                        // ValueConditionExpression are routed; other subclasses of
                        // ValueConditionExpressionBase find no builder. The builder is chosen by
                        // the parent hierarchy of the group's level, and the group's measure is
                        // passed on as the OLAP element.
                        if (group.ExpressionsType == typeof(TopValueConditionExpression))
                            builder = GetBuilderForHierarchy<MdxTopValueFiltersBuilder>(group.Level.ParentHierarchy);
                        if (group.ExpressionsType == typeof(ValueConditionExpression))
                            builder = GetBuilderForHierarchy<MdxValueFiltersBuilder>(group.Level.ParentHierarchy);
                        if (builder != null && builder.AddFilterExpression(group.FilterExpressions, group.Level, valueFilterExpressionGroup.OlapElement, index))
                            index++;
                    }
                    if (typeof(LabelConditionExpression).IsAssignableFrom(group.ExpressionsType))
                    {
                        FilterExpressionsGroup<Infragistics.Olap.Data.IHierarchy> filterExpressionsGroup = (FilterExpressionsGroup<Infragistics.Olap.Data.IHierarchy>)group;
                        // This is an exact type match again, so a label group whose type is a
                        // subclass is grouped but never handed to a builder.
                        if (filterExpressionsGroup.ExpressionsType == typeof(LabelConditionExpression))
                        {
                            FiltersBuilder builder = GetBuilderForHierarchy<MdxLabelFilterBuilder>(filterExpressionsGroup.OlapElement);
                            if (builder != null && builder.AddFilterExpression(group.FilterExpressions, group.Level, null, index))
                                index++;
                        }
                    }
                }

                IList<IMdxElement> res = new List<IMdxElement>();
                // Every registered builder adds its parts to the same list in builder order,
                // including builders that received no expressions.
                foreach (var builder in _builders)
                    builder.CreateFilterParts(res);
                return res;
            }
        }

        /// <summary>
        /// Level, expression group and runtime expression type together form the grouping key.
        /// FilterExpressions collects the group's members in input order.
        /// </summary>
        private class FilterExpressionsGroupBase
        {
            protected FilterExpressionsGroupBase(Infragistics.Olap.Data.ILevel level, IFilterExpressionGroup filterExpressionGroup, Type expressionsType)
            {
                Level = level;
                FilterExpressionGroup = filterExpressionGroup;
                ExpressionsType = expressionsType;
                FilterExpressions = new List<IFilterExpression>();
            }

            public IFilterExpressionGroup FilterExpressionGroup { get; private set; }

            public Type ExpressionsType { get; private set; }

            public Infragistics.Olap.Data.ILevel Level { get; private set; }

            public IList<IFilterExpression> FilterExpressions { get; private set; }
        }

        /// <summary>
        /// Adds the OLAP element a group concerns: the measure for value conditions and the level's
        /// parent hierarchy for label conditions.
        /// </summary>
        private class FilterExpressionsGroup<T> : FilterExpressionsGroupBase where T : Infragistics.Olap.Data.IOlapElement
        {
            public FilterExpressionsGroup(Infragistics.Olap.Data.ILevel level, T olapElement, IFilterExpressionGroup filterExpressionGroup, Type expressionsType)
                : base(level, filterExpressionGroup, expressionsType)
            {
                this.OlapElement = olapElement;
            }

            public T OlapElement { get; private set; }
        }

        #endregion
    }
}
