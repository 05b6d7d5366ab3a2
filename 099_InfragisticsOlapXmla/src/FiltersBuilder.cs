using System.Collections.Generic;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds the filter parts of one kind of filter condition (value, top value, label) for the
    /// hierarchies placed on rows and columns. Each accepted filter becomes one set of the members of
    /// its level, selected in a subselect of the query.
    /// </summary>
    public abstract class FiltersBuilder
    {
        IList<IHierarchy> _rowsHierarchies;
        IList<IHierarchy> _columnsHierarchies;
        IList<string> _filterSets = new List<string>();

        /// <summary>
        /// Creates the builder.
        /// </summary>
        /// <param name="rowsHierarchies">Hierarchies placed on rows.</param>
        /// <param name="columnsHierarchies">Hierarchies placed on columns.</param>
        /// <param name="filtersProvider">The data source, which tells the conditions it supports.</param>
        protected FiltersBuilder(IList<IHierarchy> rowsHierarchies, IList<IHierarchy> columnsHierarchies, ISupportFilters filtersProvider)
        {
            _rowsHierarchies = rowsHierarchies;
            _columnsHierarchies = columnsHierarchies;
            FiltersProvider = filtersProvider;
        }

        /// <summary>
        /// Gets the data source, which tells the conditions it supports.
        /// </summary>
        protected ISupportFilters FiltersProvider { get; private set; }

        /// <summary>
        /// Checks that the hierarchy is placed on rows or columns, where its members can be filtered.
        /// </summary>
        /// <param name="hierarchy">Hierarchy of the filtered level.</param>
        public bool VerifyHierarchy(IHierarchy hierarchy)
        {
            return _rowsHierarchies.Contains(hierarchy) || _columnsHierarchies.Contains(hierarchy);
        }

        /// <summary>
        /// Adds a filter made of the expressions of one group on one level.
        /// </summary>
        /// <param name="filterExpressions">The expressions, all of the kind this builder handles.</param>
        /// <param name="level">The level whose members are filtered.</param>
        /// <param name="olapElement">The measure of a value filter; null for a label filter.</param>
        /// <param name="index">Number of the filter among those accepted (the parts are not named, so it is not used).</param>
        /// <returns>False when there is no expression or one has a condition the data source does not support.</returns>
        public bool AddFilterExpression(IList<IFilterExpression> filterExpressions, ILevel level, IOlapElement olapElement, int index)
        {
            if (filterExpressions.Count == 0 || !filterExpressions.All(IsSupported))
            {
                return false;
            }
            _filterSets.Add(BuildFilterSet(level.UniqueName + ".MEMBERS", filterExpressions, level, olapElement));
            return true;
        }

        /// <summary>
        /// Adds the filter parts, in the order the filters were added.
        /// </summary>
        /// <param name="filterParts">List the parts are added to.</param>
        public void CreateFilterParts(IList<IMdxElement> filterParts)
        {
            foreach (var filterSet in _filterSets)
            {
                filterParts.Add(new MdxConstantElement(filterSet));
            }
        }

        /// <summary>
        /// Checks that the expression is of this builder's kind and its condition is supported.
        /// </summary>
        protected abstract bool IsSupported(IFilterExpression filterExpression);

        /// <summary>
        /// Builds the set of the level's members that the expressions keep.
        /// </summary>
        /// <param name="levelMembers">The set of all members of the level.</param>
        /// <param name="filterExpressions">The expressions.</param>
        /// <param name="level">The filtered level.</param>
        /// <param name="olapElement">The measure of a value filter; null for a label filter.</param>
        protected abstract string BuildFilterSet(string levelMembers, IList<IFilterExpression> filterExpressions, ILevel level, IOlapElement olapElement);
    }
}
