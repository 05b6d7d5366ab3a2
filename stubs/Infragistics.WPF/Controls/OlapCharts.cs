// Stand-in for Infragistics for WPF (Infragistics.Controls.Charts): charts over an OLAP data source.
// They keep the data source and item sizes they are given; the pie chart lays its pies out in an
// OlapPieChartItemsPanel.
using System.Windows;
using System.Windows.Controls;
using Infragistics.Olap;

namespace Infragistics.Controls.Charts;

public enum OlapXAxisDefaultSeries
{
    Columns,
    Lines,
}

public abstract class OlapChartBase : Control
{
    public static readonly DependencyProperty DataSourceProperty =
        DependencyProperty.Register(nameof(DataSource), typeof(DataSourceBase), typeof(OlapChartBase));

    public DataSourceBase? DataSource
    {
        get => (DataSourceBase?)GetValue(DataSourceProperty);
        set => SetValue(DataSourceProperty, value);
    }
}

public class XamOlapChart : OlapChartBase
{
    public static readonly DependencyProperty DefaultSeriesProperty =
        DependencyProperty.Register(nameof(DefaultSeries), typeof(OlapXAxisDefaultSeries), typeof(XamOlapChart));

    public OlapXAxisDefaultSeries DefaultSeries
    {
        get => (OlapXAxisDefaultSeries)GetValue(DefaultSeriesProperty);
        set => SetValue(DefaultSeriesProperty, value);
    }
}

public class XamOlapPieChart : OlapChartBase
{
    private readonly OlapPieChartItemsPanel _panel = new();

    public XamOlapPieChart()
    {
        Template = new ControlTemplate(typeof(XamOlapPieChart)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };
        AddVisualChild(_panel);
    }

    public double ItemHeight
    {
        get => _panel.ItemHeight;
        set => _panel.ItemHeight = value;
    }

    public double ItemWidth
    {
        get => _panel.ItemWidth;
        set => _panel.ItemWidth = value;
    }

    protected override int VisualChildrenCount => 1;

    protected override System.Windows.Media.Visual GetVisualChild(int index) => _panel;

    protected override Size MeasureOverride(Size constraint)
    {
        _panel.Measure(constraint);
        return _panel.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _panel.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }
}

/// <summary>The panel the pies of a XamOlapPieChart are laid out in.</summary>
public class OlapPieChartItemsPanel : WrapPanel
{
}
