// Stand-in for Syncfusion.UI.Xaml.Grid.Helpers (Syncfusion.SfGrid.WPF): index lookups and row refresh
// helpers over an SfDataGrid.
using System.Linq;
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid.Helpers;

public static class SelectionHelper
{
    /// <summary>The record at a row index; null for the header or an index outside the records.</summary>
    public static object GetRecordAtRowIndex(SfDataGrid dataGrid, int rowIndex)
    {
        return dataGrid?.RecordAt(rowIndex);
    }

    /// <summary>Row index of the last record.</summary>
    public static int GetLastDataRowIndex(SfDataGrid dataGrid)
    {
        return dataGrid?.LastRowIndex ?? -1;
    }

    /// <summary>Column index of the last column shown, in the given flow direction.</summary>
    public static int GetLastColumnIndex(SfDataGrid dataGrid, FlowDirection direction = FlowDirection.LeftToRight)
    {
        if (dataGrid == null)
        {
            return -1;
        }
        var shown = dataGrid.Columns.Where(c => !c.IsHidden).ToList();
        if (shown.Count == 0)
        {
            return -1;
        }
        return dataGrid.Columns.IndexOf(direction == FlowDirection.LeftToRight ? shown[shown.Count - 1] : shown[0]);
    }
}

public static class GridHelper
{
    /// <summary>The row at a row index shows its record anew (styles picked by its values included).</summary>
    public static void UpdateDataRow(SfDataGrid dataGrid, int rowIndex)
    {
        dataGrid?.RefreshRow(dataGrid.RecordAt(rowIndex));
    }
}
