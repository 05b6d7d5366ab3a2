// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid): the visual pieces of the grid. Rows are
// VirtualizingCellsControl, cells GridCell and column headers GridHeaderCellControl, so that styles the
// screens build for those types apply; a row's style selector is handed a DataRowBase.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid;

/// <summary>What a row style selector is asked about: the row's record and index.</summary>
public class DataRowBase
{
    /// <summary>
    /// In this stub a DataRowBase is built directly from a record and its index. In Syncfusion,
    /// DataRowBase is abstract and the grid creates the rows itself.
    /// </summary>
    public DataRowBase(object rowData, int rowIndex)
    {
        RowData = rowData;
        RowIndex = rowIndex;
    }

    public object RowData { get; }

    public int RowIndex { get; }
}

/// <summary>A row of the grid.</summary>
public class VirtualizingCellsControl : DataGridRow
{
    private static readonly ControlTemplate RowTemplate = CreateTemplate();

    /// <summary>
    /// In this stub a row is a WPF DataGridRow, shown through one shared, sealed template that puts
    /// a border around the row's cells. Syncfusion's VirtualizingCellsControl is not built on the
    /// WPF DataGrid, so properties a style sets here resolve against DataGridRow instead.
    /// </summary>
    public VirtualizingCellsControl()
    {
        Template = RowTemplate;
    }

    private static ControlTemplate CreateTemplate()
    {
        var border = new FrameworkElementFactory(typeof(Border));
        border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
        border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
        border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
        border.SetValue(UIElement.SnapsToDevicePixelsProperty, true);
        border.AppendChild(new FrameworkElementFactory(typeof(GridCellsPresenter)));
        var template = new ControlTemplate(typeof(VirtualizingCellsControl)) { VisualTree = border };
        template.Seal();
        return template;
    }
}

/// <summary>Creates the row's cells as <see cref="GridCell"/>.</summary>
internal sealed class GridCellsPresenter : DataGridCellsPresenter
{
    protected override DependencyObject GetContainerForItemOverride() => new GridCell();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is GridCell;
}

/// <summary>A cell of the grid. It takes the style its column's selector picks for its record.</summary>
public class GridCell : DataGridCell
{
    /// <summary>
    /// In this stub a cell is a WPF DataGridCell. Syncfusion's GridCell is not a WPF DataGrid cell,
    /// so a style aimed at GridCell meets DataGridCell properties here. The empty tooltip is set so
    /// that ToolTipOpening fires at all; the handler then fills in the text or hides the tooltip.
    /// </summary>
    public GridCell()
    {
        ToolTipOpening += Cell_ToolTipOpening;
        ToolTip = string.Empty;
    }

    /// <summary>The grid column of the cell.</summary>
    public GridColumn GridColumn => (Column as ColumnAdapter)?.Column;

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.Property == ColumnProperty || e.Property == DataContextProperty)
        {
            ApplyColumnStyle();
        }
    }

    /// <summary>Takes the style the column's selector picks, or the column's or the grid's cell style.</summary>
    internal void ApplyColumnStyle()
    {
        var column = GridColumn;
        if (column == null)
        {
            return;
        }
        var record = DataContext;
        var style = (record == null || record == CollectionView.NewItemPlaceholder ? null : column.CellStyleSelector?.SelectStyle(record, this))
            ?? column.CellStyle
            ?? column.Owner?.CellStyle;
        if (style != null && (style.TargetType == null || style.TargetType.IsInstanceOfType(this)))
        {
            Style = style;
        }
        else
        {
            ClearValue(StyleProperty);
        }
    }

    private void Cell_ToolTipOpening(object sender, ToolTipEventArgs e)
    {
        var column = GridColumn;
        var grid = column?.Owner;
        if (grid == null || !grid.ShowToolTip)
        {
            e.Handled = true;
            return;
        }
        var tip = ToolTip as ToolTip ?? new ToolTip();
        tip.Content = grid.GetCellText(DataContext, column);
        var args = new GridCellToolTipOpeningEventArgs(tip, column, DataContext, new RowColumnIndex(grid.ResolveToRowIndex(DataContext), grid.Columns.IndexOf(column)));
        grid.RaiseCellToolTipOpening(args);
        if (tip.Visibility != Visibility.Visible || tip.Content == null || tip.Content as string == string.Empty)
        {
            e.Handled = true;
            return;
        }
        ToolTip = tip;
    }
}

/// <summary>Creates the column headers as <see cref="GridHeaderCellControl"/>.</summary>
internal sealed class GridHeaderCellsPresenter : DataGridColumnHeadersPresenter
{
    protected override DependencyObject GetContainerForItemOverride() => new GridHeaderCellControl();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is GridHeaderCellControl;
}

/// <summary>The header of a column.</summary>
public class GridHeaderCellControl : DataGridColumnHeader
{
    public GridHeaderCellControl()
    {
        ToolTipOpening += Header_ToolTipOpening;
        ToolTip = string.Empty;
    }

    /// <summary>The grid column the header belongs to.</summary>
    public new GridColumn Column => (base.Column as ColumnAdapter)?.Column;

    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        // a double click on the header's edge fits the column to its content
        if (e.ClickCount == 2 && FindThumb(e.OriginalSource as DependencyObject) && Column is GridColumn column && column.Owner != null)
        {
            column.Owner.RaiseResizingColumns(new ResizingColumnsEventArgs(column.Owner.Columns.IndexOf(column), column.ActualWidth, ColumnResizingReason.DoubleClick));
        }
        base.OnPreviewMouseLeftButtonDown(e);
    }

    private bool FindThumb(DependencyObject element)
    {
        for (; element != null && element != this; element = System.Windows.Media.VisualTreeHelper.GetParent(element))
        {
            if (element is Thumb)
            {
                return true;
            }
        }
        return false;
    }

    private void Header_ToolTipOpening(object sender, ToolTipEventArgs e)
    {
        var column = Column;
        var grid = column?.Owner;
        if (grid == null || !(grid.ShowToolTip || column.ShowHeaderToolTip))
        {
            e.Handled = true;
            return;
        }
        var tip = ToolTip as ToolTip ?? new ToolTip();
        tip.Content = column.HeaderText ?? column.MappingName;
        grid.RaiseCellToolTipOpening(new GridCellToolTipOpeningEventArgs(tip, column, null, new RowColumnIndex(grid.GetHeaderIndex(), grid.Columns.IndexOf(column))));
        if (tip.Visibility != Visibility.Visible || tip.Content == null || tip.Content as string == string.Empty)
        {
            e.Handled = true;
            return;
        }
        ToolTip = tip;
    }
}

/// <summary>The WPF data grid column that shows a grid column: its cells come from the column's kind.</summary>
internal sealed class ColumnAdapter : DataGridColumn
{
    public ColumnAdapter(GridColumn column)
    {
        Column = column;
        SortMemberPath = column.MappingName;
    }

    public GridColumn Column { get; }

    protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem) => Column.CreateDisplayElement(dataItem);

    protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) => Column.CreateEditElement(dataItem);

    protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
    {
        Column.PrepareEditor(editingElement);
        return Column.GetEditorValue(editingElement);
    }

    protected override bool CommitCellEdit(FrameworkElement editingElement)
    {
        return Column.Owner?.CommitCell(Column, editingElement) ?? true;
    }

    protected override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
    {
        editingElement?.ClearValue(FrameworkElement.ToolTipProperty);
    }
}

/// <summary>The WPF data grid inside an SfDataGrid: rows and cells of the stand-in's own types.</summary>
internal sealed class InnerDataGrid : DataGrid
{
    private static readonly ControlTemplate GridTemplate = CreateTemplate();

    /// <summary>
    /// In this stub SfDataGrid wraps a plain WPF DataGrid, unlike Syncfusion's SfDataGrid, which
    /// lays out its own rows and cells without the WPF DataGrid. Columns are not generated, the
    /// add-row is off and only column headers show, so the owner alone decides the columns and
    /// rows.
    /// </summary>
    public InnerDataGrid(SfDataGrid owner)
    {
        Owner = owner;
        Template = GridTemplate;
        AutoGenerateColumns = false;
        CanUserAddRows = false;
        HeadersVisibility = DataGridHeadersVisibility.Column;
        VirtualizingPanel.SetVirtualizationMode(this, VirtualizationMode.Standard);
    }

    public SfDataGrid Owner { get; }

    protected override DependencyObject GetContainerForItemOverride() => new VirtualizingCellsControl();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is VirtualizingCellsControl;

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        if (element is VirtualizingCellsControl row)
        {
            Owner.ApplyRowStyle(row, item);
        }
    }

    /// <summary>
    /// The WPF DataGrid's built-in sort is stopped here. A header click goes to the owner's
    /// SortByHeader instead, so the owner's sort columns stay the one source of the view's order.
    /// </summary>
    protected override void OnSorting(DataGridSortingEventArgs eventArgs)
    {
        // sorting is the grid's own: its sort columns order the view
        eventArgs.Handled = true;
        if (eventArgs.Column is ColumnAdapter adapter)
        {
            Owner.SortByHeader(adapter.Column);
        }
    }

    private static ControlTemplate CreateTemplate()
    {
        // headers on top, scroll bars right and bottom, rows in the rest
        var panel = new FrameworkElementFactory(typeof(DockPanel));

        var headers = new FrameworkElementFactory(typeof(GridHeaderCellsPresenter), "PART_ColumnHeadersPresenter");
        headers.SetValue(DockPanel.DockProperty, Dock.Top);
        panel.AppendChild(headers);

        panel.AppendChild(ScrollBar(Orientation.Horizontal, "PART_HorizontalScrollBar", ScrollViewer.ScrollableWidthProperty, ScrollViewer.ViewportWidthProperty,
            ScrollViewer.ComputedHorizontalScrollBarVisibilityProperty, nameof(ScrollViewer.HorizontalOffset), Dock.Bottom));
        panel.AppendChild(ScrollBar(Orientation.Vertical, "PART_VerticalScrollBar", ScrollViewer.ScrollableHeightProperty, ScrollViewer.ViewportHeightProperty,
            ScrollViewer.ComputedVerticalScrollBarVisibilityProperty, nameof(ScrollViewer.VerticalOffset), Dock.Right));

        var content = new FrameworkElementFactory(typeof(ScrollContentPresenter), "PART_ScrollContentPresenter");
        content.SetValue(ScrollContentPresenter.CanContentScrollProperty, new TemplateBindingExtension(ScrollViewer.CanContentScrollProperty));
        panel.AppendChild(content);

        var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "DG_ScrollViewer");
        scrollViewer.SetValue(FocusableProperty, false);
        scrollViewer.SetValue(TemplateProperty, new ControlTemplate(typeof(ScrollViewer)) { VisualTree = panel });
        scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

        var border = new FrameworkElementFactory(typeof(Border));
        border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
        border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
        border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
        border.SetValue(UIElement.SnapsToDevicePixelsProperty, true);
        border.AppendChild(scrollViewer);
        var template = new ControlTemplate(typeof(DataGrid)) { VisualTree = border };
        template.Seal();
        return template;
    }

    private static FrameworkElementFactory ScrollBar(Orientation orientation, string name, DependencyProperty maximum, DependencyProperty viewport,
        DependencyProperty visibility, string offset, Dock dock)
    {
        var bar = new FrameworkElementFactory(typeof(ScrollBar), name);
        bar.SetValue(System.Windows.Controls.Primitives.ScrollBar.OrientationProperty, orientation);
        bar.SetValue(RangeBase.MaximumProperty, new TemplateBindingExtension(maximum));
        bar.SetValue(System.Windows.Controls.Primitives.ScrollBar.ViewportSizeProperty, new TemplateBindingExtension(viewport));
        bar.SetValue(VisibilityProperty, new TemplateBindingExtension(visibility));
        bar.SetBinding(RangeBase.ValueProperty, new Binding(offset) { Mode = BindingMode.OneWay, RelativeSource = RelativeSource.TemplatedParent });
        bar.SetValue(DockPanel.DockProperty, dock);
        return bar;
    }
}
