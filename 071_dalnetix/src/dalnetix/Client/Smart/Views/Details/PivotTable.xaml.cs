/*
 * Code-behind for a view that shows OLAP data either as a pivot grid or as pie, column or line
 * charts, along with the value converters its XAML uses. The static constructor registers
 * localized strings for the pivot grid once for the type. Export and pie sizing both find the
 * active presenter by the name "pivotData" inside the template applied to cData. When the OLAP
 * data source changes, the ResultChanged subscription moves to the new view model, so each new
 * result, like each size change, re-sizes the pie chart items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using welvolor.dalnetix.Core.Values.RelationMap;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Controls.Charts;
using Infragistics.Controls.Grids;
using Infragistics.Olap;
using Serilog;

namespace dalnetix.Client.Smart.Views.Details;

/// <summary>
/// Interaction logic for PivotTable.xaml
/// </summary>
public partial class PivotTable
{
    private static readonly ILogger log = Log.ForContext<PivotTable>();
    
    /// <summary>
    /// Register resources
    /// </summary>
    static PivotTable()
    {
        XamPivotGrid.RegisterResources("dalnetix.Client.Win.SharedStrings.Resources.Strings", typeof(Strings).Assembly);
    }

    public PivotTable()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A new list is built on every read, pairing each display style with its localized caption.
    /// </summary>
    public List<KeyValuePair<PivotTableDisplayStyle, string>> ViewStyles
    {
        get
        {
            return new List<KeyValuePair<PivotTableDisplayStyle, string>>
            {
                new KeyValuePair<PivotTableDisplayStyle, string>(PivotTableDisplayStyle.PivotTable, Strings.txtPivotTable),
                new KeyValuePair<PivotTableDisplayStyle, string>(PivotTableDisplayStyle.PieChart, Strings.PieChart),
                new KeyValuePair<PivotTableDisplayStyle, string>(PivotTableDisplayStyle.ColumnSeries, Strings.ColumnChart),
                new KeyValuePair<PivotTableDisplayStyle, string>(PivotTableDisplayStyle.LineSeries, Strings.LineChart),
            };
        }
    }

    public void ExportToExcel(List<string> columnKeys)
    {
        // A pivot grid is exported to Excel using the given column keys; any other presenter, such
        // as a chart, is exported as an image.
        var dataPresenter = (FrameworkElement)cData.Template.FindName("pivotData", cData);

        switch (dataPresenter)
        {
            case XamPivotGrid grid:
                welvolor.dalnetix.Client.Win.Base.Services.CommonExcelServices.ExportToExcel(grid, columnKeys);
                break;

            default:
                CommonGuiServices.ExportToImage(dataPresenter);
                break;
        }
    }

    private void PieChart_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        SetDimensions((XamOlapPieChart)sender);
    }

    private void SetDimensions(XamOlapPieChart olapChart)
    {
        // The work is queued at Background priority so layout has already run and the items panel
        // exists with real sizes before it is measured.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            var items = (OlapPieChartItemsPanel)Infragistics.Windows.Utilities.GetDescendantFromType(olapChart, typeof(OlapPieChartItemsPanel), true);
            items.VerticalAlignment = VerticalAlignment.Stretch;
            items.HorizontalAlignment = HorizontalAlignment.Stretch;

            // The width comes from the stretched items panel and the height from the chart itself.
            double size = CalcDimensions(items.Children.Count, items.ActualWidth, olapChart.ActualHeight);

            olapChart.ItemHeight = size;
            olapChart.ItemWidth = size;
        }), System.Windows.Threading.DispatcherPriority.Background, null);
    }

    /// <summary>
    /// Returns the side length of the square pie items, or 0 when there are no items or no space.
    /// </summary>
    private static double CalcDimensions(int count, double width, double height)
    {
        if (count == 0 || width == 0 || height == 0)
            return 0;

        // Reserves 10 units of horizontal margin and 50 of vertical margin.
        width -= 10;
        height -= 50;

        // If all items fit in one row at full height, full height is used, e.g. count 2, width
        // 510, height 250 gives 500 > 400, so the result is 200.
        if (width > count * height)
            return height;

        // One row with smaller items: count 3, width 1010, height 450 gives 1000/3 ≈ 333, which
        // exceeds both 300 and 280, so 333 is returned.
        var size = width / count;
        if (size > 300 && size > .7 * height)
            return size;

        // Divides the area evenly among the items and takes the side of a square of that area.
        size = Math.Sqrt(width * height / count);
        if (size > 300)
            return size;

        // Otherwise uses as many columns of at least 300 as are needed, e.g. width 700 gives 3
        // columns of about 233.
        double columns = Math.Ceiling(width / 300);
        return width / columns;
    }

    private void OlapDataSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The handler is detached from the old view model so that only the current one's results
        // trigger resizing.
        if (e.OldValue != null)
            ((IOlapViewModel)e.OldValue).ResultChanged -= OlapResultChanged;

        if (e.NewValue != null)
            ((IOlapViewModel)e.NewValue).ResultChanged += OlapResultChanged;
    }

    private void OlapResultChanged(object sender, ResultChangedEventArgs resultChangedEventArgs)
    {
        // Only pie charts need their items resized; other presenters are ignored.
        var pieChart = cData.Template.FindName("pivotData", cData) as XamOlapPieChart;
        if (pieChart != null)
            SetDimensions(pieChart);
    }
}

public class BoolToOlapAxisSourceConverter : IValueConverter
{
    public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Only a boxed true maps to Rows; false, null or any other value maps to Columns.
        return value is true ? OlapAxisSource.Rows : OlapAxisSource.Columns;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

public class ReverseBoolToOlapAxisSourceConverter : BoolToOlapAxisSourceConverter
{
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var source = (OlapAxisSource)base.Convert(value, targetType, parameter, culture);
        return source == OlapAxisSource.Rows ? OlapAxisSource.Columns : OlapAxisSource.Rows;
    }
}

public class PivotTableViewStyleToVisibilityConverter : IValueConverter
{
    public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is null)
        {
            // With a null value, a null parameter gives Collapsed, and otherwise a bool telling
            // whether the parameter is PivotTable; the reverse converter below reads that bool.
            return parameter is null
                ? Visibility.Collapsed
                : (PivotTableDisplayStyle)parameter == PivotTableDisplayStyle.PivotTable;
        }

        var displayStyle = (PivotTableDisplayStyle)value;
        if (parameter is null)
        {
            // Without a parameter, only the column and line series styles are visible.
            return displayStyle == PivotTableDisplayStyle.ColumnSeries || displayStyle == PivotTableDisplayStyle.LineSeries
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        var target = (PivotTableDisplayStyle)parameter;
        return displayStyle == target ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

public class ReversePivotTableViewStyleToVisibilityConverter : PivotTableViewStyleToVisibilityConverter
{
    public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        var visibibilityResult = base.Convert(value, targetType, parameter, culture);

        // A Visibility result or a bool from the null-value case is read as a visible flag; any
        // other result counts as visible, and the flag is then inverted.
        bool isVisible = visibibilityResult is Visibility visibily ? visibily == Visibility.Visible
                       : visibibilityResult is bool boolValue ? boolValue
                       : true;

        return isVisible ? Visibility.Collapsed : Visibility.Visible;
    }
}

public class PivotTableViewStyleToOlapSeriesConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A null value or any style other than LineSeries gives Columns.
        return value != null && (PivotTableDisplayStyle)value == PivotTableDisplayStyle.LineSeries ? OlapXAxisDefaultSeries.Lines : OlapXAxisDefaultSeries.Columns;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

public class RelationTypeValueConverter : IValueConverter
{
    /// <summary>
    /// Holds the last value passed to Convert; ConvertBack toggles bits in it, so it relies on
    /// Convert having run first for the current value.
    /// </summary>
    RelationType _target;

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        RelationType maskParameter = (RelationType)parameter;
        _target = (RelationType)value;

        // True when any bit of the parameter mask is set in the value.
        return (maskParameter & _target) != 0;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // XOR toggles the parameter's bits, e.g. target 0b0101 with parameter 0b0100 yields
        // 0b0001.
        _target = _target ^ (RelationType)parameter;
        return _target;
    }
}
