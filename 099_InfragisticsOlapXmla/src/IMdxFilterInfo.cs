namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// The filters of each area of the data source that a query is built with.
    /// </summary>
    public interface IMdxFilterInfo
    {
        /// <summary>
        /// Gets the member filter for Columns.
        /// </summary>
        IAxisFilterElement ColumnsFilter { get; }

        /// <summary>
        /// Gets the member filter for Rows.
        /// </summary>
        IAxisFilterElement RowsFilter { get; }

        /// <summary>
        /// Gets the member filter for Filters.
        /// </summary>
        IAxisFilterElement FiltersFilter { get; }

        /// <summary>
        /// Gets the measure filter.
        /// </summary>
        IAxisFilterElement MeasureFilter { get; }
    }
}
