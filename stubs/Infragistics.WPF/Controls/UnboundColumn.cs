// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids.UnboundColumn): a column bound to
// no property whose cells show ItemTemplate with an UnboundColumnDataContext (the row's item in
// RowData) as their data context.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids;

public class UnboundColumn : DataGridTemplateColumn, Column
{
    public string? Key { get; set; }

    public string? HeaderText
    {
        get => Header as string;
        set => Header = value;
    }

    /// <summary>Template of the cell content, given an UnboundColumnDataContext.</summary>
    public DataTemplate? ItemTemplate
    {
        get => CellTemplate;
        set => CellTemplate = value;
    }

    protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
    {
        return new ContentPresenter
        {
            Content = new UnboundColumnDataContext(dataItem, Key),
            ContentTemplate = CellTemplate
        };
    }
}
