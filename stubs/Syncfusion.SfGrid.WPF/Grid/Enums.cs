// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid): the option values the screens set.
namespace Syncfusion.UI.Xaml.Grid;

public enum GridSelectionMode
{
    None,
    Single,
    Multiple,
    Extended
}

public enum GridSelectionUnit
{
    Row,
    Cell,
    Any
}

public enum NavigationMode
{
    Row,
    Cell
}

/// <summary>How columns without a width of their own are sized.</summary>
public enum GridLengthUnitType
{
    None,
    Auto,
    AutoWithLastColumnFill,
    AutoLastColumnFill,
    SizeToCells,
    SizeToHeader,
    Star
}

public enum FilterRowPosition
{
    None,
    Top,
    FixedTop,
    Bottom
}

public enum TableSummaryRowPosition
{
    Top,
    Bottom
}

public enum EditTrigger
{
    OnTap,
    OnDoubleTap
}

public enum QueryColumnDraggingReason
{
    DragStarting,
    DragStarted,
    Dragging,
    Dropping,
    Dropped
}

public enum ColumnResizingReason
{
    Resizing,
    Resized,
    DoubleClick
}

public enum PrintOrientation
{
    Portrait,
    Landscape
}
