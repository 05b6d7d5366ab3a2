// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids.UnboundColumnDataContext): the data
// context of a cell of an unbound column, holding the row's item and the column's key.
namespace Infragistics.Controls.Grids;

public class UnboundColumnDataContext
{
    public UnboundColumnDataContext(object? rowData, string? columnKey)
    {
        RowData = rowData;
        ColumnKey = columnKey;
    }

    /// <summary>The item of the row the cell belongs to.</summary>
    public object? RowData { get; }

    public string? ColumnKey { get; }

    /// <summary>A value the cell may keep; an unbound column has none of its own.</summary>
    public object? Value { get; set; }
}
