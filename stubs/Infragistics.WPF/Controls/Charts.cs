// Stand-in for Infragistics for WPF (Infragistics.Controls.Charts): chart controls that keep the
// axes, series, brushes and data they are given; they draw nothing of the chart itself.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Infragistics.Controls.Charts;

public abstract class Axis : Control
{
}

public class CategoryXAxis : Axis
{
}

public class NumericYAxis : Axis
{
}

public class AxisCollection : ObservableCollection<Axis>
{
}

/// <summary>A category chart: its axes and the brushes its series are painted with.</summary>
public class XamDataChart : Control
{
    public AxisCollection Axes { get; } = new();

    public BrushCollection Brushes { get; set; } = new();
}

/// <summary>A ring of a doughnut chart: its items, value path and slice brushes.</summary>
public class RingSeries : Control
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(RingSeries));

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public BrushCollection Brushes { get; set; } = new();
}

public class RingSeriesCollection : ObservableCollection<RingSeries>
{
}

[ContentProperty(nameof(Series))]
public class XamDoughnutChart : Control
{
    public RingSeriesCollection Series { get; } = new();
}

/// <summary>A slice of a pie chart.</summary>
public class Slice : ContentControl
{
}

/// <summary>A legend listing the items of the charts that point at it.</summary>
public class ItemLegend : ItemsControl
{
}
