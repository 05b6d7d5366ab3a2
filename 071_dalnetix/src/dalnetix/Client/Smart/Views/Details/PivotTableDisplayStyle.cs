/*
 * Four ways to show pivot data: a table, a pie chart, or column or line series.
 */
namespace dalnetix.Client.Smart.Views.Details;

public enum PivotTableDisplayStyle
{
    PivotTable,

    PieChart,

    ColumnSeries,

    LineSeries
}
