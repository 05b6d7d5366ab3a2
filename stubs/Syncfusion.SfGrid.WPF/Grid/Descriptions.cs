// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid): the sort and group columns of a grid.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Grid;

public class SortColumnDescription
{
    public string ColumnName { get; set; }

    public ListSortDirection SortDirection { get; set; }
}

public class GroupColumnDescription
{
    public string ColumnName { get; set; }
}

/// <summary>Sort columns in priority order.</summary>
public class SortColumnDescriptions : ObservableCollection<SortColumnDescription>
{
}

/// <summary>Group columns, outermost first.</summary>
public class GroupColumnDescriptions : ObservableCollection<GroupColumnDescription>
{
}
