// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids.XamPivotGrid): a pivot grid over an
// OLAP data source. It keeps the data source and layout options it is given and exposes the grid
// layout (header rows and columns, header cells, data rows); with no OLAP engine behind it that
// layout stays empty.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Olap;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids;

public class XamPivotGrid : Control
{
    public static readonly DependencyProperty DataSourceProperty =
        DependencyProperty.Register(nameof(DataSource), typeof(DataSourceBase), typeof(XamPivotGrid));

    private static readonly List<ResourceManager> Resources = new();

    public DataSourceBase? DataSource
    {
        get => (DataSourceBase?)GetValue(DataSourceProperty);
        set => SetValue(DataSourceProperty, value);
    }

    public bool AllowCompactLayout { get; set; } = true;

    public PivotGridLayout GridLayout { get; } = new();

    /// <summary>Adds a resource set whose strings replace the grid's own texts.</summary>
    public static void RegisterResources(string baseName, Assembly assembly)
    {
        lock (Resources)
        {
            Resources.Add(new ResourceManager(baseName, assembly));
        }
    }
}

public class PivotGridLayout
{
    public Collection<PivotHeaderRow> PrivateRowsForColumnPanel { get; } = new();
    public Collection<PivotHeaderColumn> PrivateColumnsForRowPanel { get; } = new();
    public Collection<PivotColumnHeaderCell> ColumnHeaderCells { get; } = new();
    public Collection<PivotRowHeaderCell> RowHeaderCells { get; } = new();
    public Collection<PivotDataColumn> Columns { get; } = new();
    public Collection<PivotDataRow> Rows { get; } = new();
}

public class PivotHeaderRow
{
}

public class PivotHeaderColumn
{
}

public class PivotDataColumn
{
}

public class PivotDataRow
{
    public Collection<PivotCell> Cells { get; } = new();
}

public class PivotCell
{
    public ICell? Data { get; set; }
}

public abstract class PivotHeaderCell
{
    public IMember? Member { get; set; }
    public bool IsToggleVisible { get; set; }
    public object? Row { get; set; }
    public object? Column { get; set; }
    public int RowSpan { get; set; } = 1;
    public int ColumnSpan { get; set; } = 1;
}

public class PivotColumnHeaderCell : PivotHeaderCell
{
    /// <summary>Columns the cell spans once collapsed members are counted in.</summary>
    public int RealColumnSpan { get; set; } = 1;
}

public class PivotRowHeaderCell : PivotHeaderCell
{
    /// <summary>Rows the cell spans once collapsed members are counted in.</summary>
    public int RealRowSpan { get; set; } = 1;
}
