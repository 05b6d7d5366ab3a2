// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid): the arguments of the grid events the
// screens handle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid;

public class GridEventArgs : EventArgs
{
}

public class GridHandledEventArgs : GridEventArgs
{
    public bool Handled { get; set; }
}

public class GridCancelEventArgs : GridEventArgs
{
    public bool Cancel { get; set; }
}

/// <summary>A column is generated for a value of the items; the handler may replace it or cancel it.</summary>
public class AutoGeneratingColumnArgs : GridCancelEventArgs
{
    public AutoGeneratingColumnArgs(GridColumn column)
    {
        Column = column;
    }

    public GridColumn Column { get; set; }
}

public class GridItemsSourceChangedEventArgs : GridEventArgs
{
}

/// <summary>The sort columns are about to change by a header click; the handler may cancel it.</summary>
public class GridSortColumnsChangingEventArgs : GridCancelEventArgs
{
    public GridSortColumnsChangingEventArgs(IList<SortColumnDescription> addedItems)
    {
        AddedItems = addedItems;
    }

    public IList<SortColumnDescription> AddedItems { get; }

}

public class GridSortColumnsChangedEventArgs : GridEventArgs
{
    public GridSortColumnsChangedEventArgs(IList<SortColumnDescription> addedItems)
    {
        AddedItems = addedItems;
    }

    public IList<SortColumnDescription> AddedItems { get; }

}

public class GridFilterEventArgs : GridEventArgs
{
    public GridFilterEventArgs(GridColumn column, IList<FilterPredicate> filterPredicates)
    {
        Column = column;
        FilterPredicates = filterPredicates;
    }

    public GridColumn Column { get; }

    public IList<FilterPredicate> FilterPredicates { get; }
}

public class GridSelectionChangedEventArgs : GridEventArgs
{
    public GridSelectionChangedEventArgs(IList<object> addedItems)
    {
        AddedItems = addedItems;
    }

    public IList<object> AddedItems { get; }

}

/// <summary>A cell was clicked.</summary>
public class GridCellTappedEventArgs : GridEventArgs
{
    public GridCellTappedEventArgs(GridColumn column, object record, RowColumnIndex rowColumnIndex, MouseButton changedButton)
    {
        Column = column;
        Record = record;
        RowColumnIndex = rowColumnIndex;
        ChangedButton = changedButton;
    }

    public GridColumn Column { get; }

    public object Record { get; }

    public RowColumnIndex RowColumnIndex { get; }

    public MouseButton ChangedButton { get; }
}

/// <summary>A cell was double-clicked.</summary>
public class GridCellDoubleTappedEventArgs : GridCellTappedEventArgs
{
    public GridCellDoubleTappedEventArgs(GridColumn column, object record, RowColumnIndex rowColumnIndex, MouseButton changedButton)
        : base(column, record, rowColumnIndex, changedButton)
    {
    }
}

/// <summary>The tooltip of a cell or header is about to open; the handler may change or hide it.</summary>
public class GridCellToolTipOpeningEventArgs : GridEventArgs
{
    public GridCellToolTipOpeningEventArgs(ToolTip toolTip, GridColumn column, object record, RowColumnIndex rowColumnIndex)
    {
        ToolTip = toolTip;
        Column = column;
        Record = record;
        RowColumnIndex = rowColumnIndex;
    }

    public ToolTip ToolTip { get; }

    public GridColumn Column { get; }

    public object Record { get; }

    public RowColumnIndex RowColumnIndex { get; }
}

public class QueryColumnDraggingEventArgs : GridCancelEventArgs
{
    public QueryColumnDraggingEventArgs(int from, int to, QueryColumnDraggingReason reason)
    {
        From = from;
        To = to;
        Reason = reason;
    }

    public int From { get; }

    public int To { get; }

    public QueryColumnDraggingReason Reason { get; }
}

/// <summary>A link cell was clicked; unless handled, the grid opens NavigateText with the shell.</summary>
public class CurrentCellRequestNavigateEventArgs : GridHandledEventArgs
{
    public CurrentCellRequestNavigateEventArgs(string navigateText, object rowData, RowColumnIndex rowColumnIndex)
    {
        NavigateText = navigateText;
        RowData = rowData;
        RowColumnIndex = rowColumnIndex;
    }

    public string NavigateText { get; }

    public object RowData { get; }

    public RowColumnIndex RowColumnIndex { get; }
}

public class ResizingColumnsEventArgs : GridCancelEventArgs
{
    public ResizingColumnsEventArgs(int columnIndex, double width, ColumnResizingReason reason)
    {
        ColumnIndex = columnIndex;
        Width = width;
        Reason = reason;
    }

    public int ColumnIndex { get; }

    public double Width { get; set; }

    public ColumnResizingReason Reason { get; }
}

/// <summary>Editing of the current cell is about to start; the handler may cancel it.</summary>
public class CurrentCellBeginEditEventArgs : GridCancelEventArgs
{
    public CurrentCellBeginEditEventArgs(RowColumnIndex rowColumnIndex, GridColumn column)
    {
        RowColumnIndex = rowColumnIndex;
        Column = column;
    }

    public RowColumnIndex RowColumnIndex { get; }

    public GridColumn Column { get; }
}

/// <summary>Editing of the current cell has ended.</summary>
public class CurrentCellEndEditEventArgs : GridEventArgs
{
    public CurrentCellEndEditEventArgs(RowColumnIndex rowColumnIndex)
    {
        RowColumnIndex = rowColumnIndex;
    }

    public RowColumnIndex RowColumnIndex { get; }
}

/// <summary>
/// An edited value is about to be committed. The handler may change NewValue, or reject it by
/// clearing IsValid (the cell stays in edit mode and shows ErrorMessage).
/// </summary>
public class CurrentCellValidatingEventArgs : GridEventArgs
{
    public CurrentCellValidatingEventArgs(object oldValue, object newValue, GridColumn column, object rowData)
    {
        OldValue = oldValue;
        NewValue = newValue;
        Column = column;
        RowData = rowData;
    }

    public object OldValue { get; }

    public object NewValue { get; set; }

    public GridColumn Column { get; }

    public object RowData { get; }

    public bool IsValid { get; set; } = true;

    public string ErrorMessage { get; set; }
}
