// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid.SfDataGrid): shows its items source in
// its columns through a WPF DataGrid inside it. The items are held in a view (DataTableCollectionView
// for tables, QueryableCollectionView otherwise) that filters by the columns' conditions, sorts by the
// sort columns and groups by the group columns; table and group summaries are computed over it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid;

public partial class SfDataGrid : Control
{
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(SfDataGrid),
        new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

    public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(nameof(CurrentItem), typeof(object), typeof(SfDataGrid),
        new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).OnCurrentItemChanged(e.NewValue)));

    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(SfDataGrid),
        new PropertyMetadata(null, (d, e) => ((SfDataGrid)d).OnSelectedItemChanged(e.NewValue)));

    private static readonly ControlTemplate DefaultTemplate = CreateTemplate();

    private readonly InnerDataGrid _inner;
    private readonly DockPanel _root;
    private readonly Border _groupDropArea;
    private readonly TextBlock _groupDropAreaText;
    private readonly StackPanel _summaryBar;
    private readonly DisplayItems _displayItems = new();
    private readonly ListCollectionView _display;
    private bool _syncingColumns;
    private bool _autoGenerateColumns = true;
    private bool _allowSorting = true;
    private bool _allowEditing;
    private bool _allowGrouping = true;
    private bool _allowFiltering;
    private bool _showGroupDropArea;
    private bool _showSortNumbers;
    private string _groupDropAreaPrompt;
    private GridSelectionMode _selectionMode = GridSelectionMode.Single;
    private GridSelectionUnit _selectionUnit = GridSelectionUnit.Row;
    private GridLengthUnitType _columnSizer = GridLengthUnitType.None;
    private StyleSelector _rowStyleSelector;
    private Style _rowStyle;
    private Style _cellStyle;
    private Style _headerStyle;

    public SfDataGrid()
    {
        Template = DefaultTemplate;
        _display = new ListCollectionView(_displayItems);
        _inner = new InnerDataGrid(this);
        _inner.ItemsSource = _display;
        _inner.GroupStyle.Add(CreateGroupStyle());

        _groupDropAreaText = new TextBlock { Margin = new Thickness(6, 4, 6, 4), Foreground = Brushes.Gray };
        _groupDropArea = new Border { Child = _groupDropAreaText, Visibility = Visibility.Collapsed, BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.LightGray };
        DockPanel.SetDock(_groupDropArea, Dock.Top);
        _summaryBar = new StackPanel { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
        DockPanel.SetDock(_summaryBar, Dock.Bottom);
        _root = new DockPanel { LastChildFill = true };
        _root.Children.Add(_groupDropArea);
        _root.Children.Add(_summaryBar);
        _root.Children.Add(_inner);

        Columns.CollectionChanged += Columns_CollectionChanged;
        SortColumnDescriptions.CollectionChanged += SortColumnDescriptions_CollectionChanged;
        GroupColumnDescriptions.CollectionChanged += GroupColumnDescriptions_CollectionChanged;
        TableSummaryRows.CollectionChanged += SummaryRows_CollectionChanged;
        GroupSummaryRows.CollectionChanged += SummaryRows_CollectionChanged;
        AttachInner();
        ApplySelectionSettings();
        ApplyEditing();
        UpdateGroupDropArea();
    }

    #region Events

    public event EventHandler<AutoGeneratingColumnArgs> AutoGeneratingColumn;
    public event EventHandler<GridItemsSourceChangedEventArgs> ItemsSourceChanged;
    public event EventHandler<GridSortColumnsChangingEventArgs> SortColumnsChanging;
    public event EventHandler<GridSortColumnsChangedEventArgs> SortColumnsChanged;
    public event EventHandler<GridFilterEventArgs> FilterChanged;
    public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
    public event EventHandler<GridCellTappedEventArgs> CellTapped;
    public event EventHandler<GridCellDoubleTappedEventArgs> CellDoubleTapped;
    public event EventHandler<GridCellToolTipOpeningEventArgs> CellToolTipOpening;
    public event EventHandler<QueryColumnDraggingEventArgs> QueryColumnDragging;
    public event EventHandler<CurrentCellRequestNavigateEventArgs> CurrentCellRequestNavigate;
    public event EventHandler<ResizingColumnsEventArgs> ResizingColumns;
    public event EventHandler<CurrentCellBeginEditEventArgs> CurrentCellBeginEdit;
    public event EventHandler<CurrentCellEndEditEventArgs> CurrentCellEndEdit;
    public event EventHandler<CurrentCellValidatingEventArgs> CurrentCellValidating;

    #endregion

    #region Properties

    public object ItemsSource
    {
        get => GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>The view over the items source; null while there is none.</summary>
    public CollectionViewAdv View { get; private set; }

    public Columns Columns { get; } = new();

    public SortColumnDescriptions SortColumnDescriptions { get; } = new();

    public GroupColumnDescriptions GroupColumnDescriptions { get; } = new();

    public TableSummaryRows TableSummaryRows { get; } = new();

    public GroupSummaryRows GroupSummaryRows { get; } = new();

    public object CurrentItem
    {
        get => GetValue(CurrentItemProperty);
        set => SetValue(CurrentItemProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>Selected records, in the order they were selected.</summary>
    public ObservableCollection<object> SelectedItems { get; } = new();

    /// <summary>Column of the current cell.</summary>
    public GridColumn CurrentColumn => (_inner.CurrentColumn as ColumnAdapter)?.Column;

    public bool AutoGenerateColumns
    {
        get => _autoGenerateColumns;
        set => _autoGenerateColumns = value;
    }

    public bool AllowSorting
    {
        get => _allowSorting;
        set
        {
            _allowSorting = value;
            _inner.CanUserSortColumns = value;
            foreach (var column in Columns)
            {
                UpdateAdapter(column);
            }
        }
    }

    /// <summary>A third click on a sorted header removes the column from the sort.</summary>
    public bool AllowTriStateSorting { get; set; }

    /// <summary>Headers show their place in a sort by several columns.</summary>
    public bool ShowSortNumbers
    {
        get => _showSortNumbers;
        set
        {
            _showSortNumbers = value;
            UpdateSortIndicators();
        }
    }

    public bool AllowFiltering
    {
        get => _allowFiltering;
        set => _allowFiltering = value;
    }

    public bool AllowGrouping
    {
        get => _allowGrouping;
        set => _allowGrouping = value;
    }

    public bool ShowGroupDropArea
    {
        get => _showGroupDropArea;
        set
        {
            _showGroupDropArea = value;
            UpdateGroupDropArea();
        }
    }

    public bool IsGroupDropAreaExpanded { get; set; }

    /// <summary>Prompt of the group drop area; by default the localized "GroupDropAreaText".</summary>
    public string GroupDropAreaText
    {
        get => _groupDropAreaPrompt ?? GridLocalizationResourceAccessor.Instance.GetLocalizedString("GroupDropAreaText");
        set
        {
            _groupDropAreaPrompt = value;
            UpdateGroupDropArea();
        }
    }

    /// <summary>Caption of a group row: {ColumnName}, {Key} and {ItemsCount} are replaced.</summary>
    public string GroupCaptionTextFormat { get; set; } = "{ColumnName}: {Key} - {ItemsCount} Items";

    /// <summary>Groups are shown expanded.</summary>
    public bool AutoExpandGroups { get; set; }

    public bool AllowEditing
    {
        get => _allowEditing;
        set
        {
            _allowEditing = value;
            ApplyEditing();
        }
    }

    public bool AllowDeleting
    {
        get => _inner.CanUserDeleteRows;
        set => _inner.CanUserDeleteRows = value;
    }

    public bool AllowResizingColumns
    {
        get => _inner.CanUserResizeColumns;
        set => _inner.CanUserResizeColumns = value;
    }

    public bool AllowDraggingColumns
    {
        get => _inner.CanUserReorderColumns;
        set => _inner.CanUserReorderColumns = value;
    }

    public GridSelectionMode SelectionMode
    {
        get => _selectionMode;
        set
        {
            _selectionMode = value;
            ApplySelectionSettings();
        }
    }

    public GridSelectionUnit SelectionUnit
    {
        get => _selectionUnit;
        set
        {
            _selectionUnit = value;
            ApplySelectionSettings();
        }
    }

    public NavigationMode NavigationMode { get; set; } = NavigationMode.Cell;

    public EditTrigger EditTrigger { get; set; } = EditTrigger.OnDoubleTap;

    /// <summary>How columns without their own width are sized.</summary>
    public GridLengthUnitType ColumnSizer
    {
        get => _columnSizer;
        set
        {
            _columnSizer = value;
            ApplyColumnSizer();
        }
    }

    public bool ShowToolTip { get; set; }

    public FilterRowPosition FilterRowPosition { get; set; } = FilterRowPosition.None;

    /// <summary>Number of columns, from the left, that stay in place when the grid scrolls sideways.</summary>
    public int FrozenColumnCount
    {
        get => _inner.FrozenColumnCount;
        set => _inner.FrozenColumnCount = Math.Max(0, Math.Min(value, Columns.Count));
    }

    public double RowHeight
    {
        get => _inner.RowHeight;
        set => _inner.RowHeight = value;
    }

    public double HeaderRowHeight
    {
        get => _inner.ColumnHeaderHeight;
        set => _inner.ColumnHeaderHeight = value;
    }

    /// <summary>Picks the style of a row; it is asked with a <see cref="DataRowBase"/>.</summary>
    public StyleSelector RowStyleSelector
    {
        get => _rowStyleSelector;
        set
        {
            _rowStyleSelector = value;
            RefreshRowStyles();
        }
    }

    /// <summary>Style of the rows (target type <see cref="VirtualizingCellsControl"/>).</summary>
    public Style RowStyle
    {
        get => _rowStyle;
        set
        {
            _rowStyle = value;
            RefreshRowStyles();
        }
    }

    /// <summary>Style of the cells (target type <see cref="GridCell"/>).</summary>
    public Style CellStyle
    {
        get => _cellStyle;
        set
        {
            _cellStyle = value;
            RefreshCellStyles(null);
        }
    }

    /// <summary>Style of the column headers (target type <see cref="GridHeaderCellControl"/>).</summary>
    public Style HeaderStyle
    {
        get => _headerStyle;
        set
        {
            _headerStyle = value;
            _inner.ColumnHeaderStyle = value;
        }
    }

    /// <summary>Whether the items source holds data rows (columns then bind by indexer).</summary>
    internal bool IsDataTableSource => ItemsSource is DataTable || ItemsSource is DataView;

    #endregion

    #region Template

    private static ControlTemplate CreateTemplate()
    {
        var border = new FrameworkElementFactory(typeof(Border), "PART_Root");
        border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
        border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
        border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
        var template = new ControlTemplate(typeof(SfDataGrid)) { VisualTree = border };
        template.Seal();
        return template;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (_root.Parent is Border previous)
        {
            previous.Child = null;
        }
        if (GetTemplateChild("PART_Root") is Border root)
        {
            root.Child = _root;
        }
    }

    #endregion

    #region Items source and view

    private void OnItemsSourceChanged(object oldValue, object newValue)
    {
        var oldView = View;
        if (oldView != null)
        {
            oldView.Refreshed -= View_Refreshed;
            oldView.Detach();
        }
        View = newValue switch
        {
            null => null,
            DataTable table => new DataTableCollectionView(table),
            DataView view => new DataTableCollectionView(view),
            IEnumerable items => new QueryableCollectionView(items),
            _ => null
        };
        if (AutoGenerateColumns && newValue != null)
        {
            GenerateColumns();
        }
        // columns built for another kind of source bind their cells anew
        RebuildInnerColumns();
        if (View != null)
        {
            View.SortColumns = () => SortColumnDescriptions.Select(s => (s.ColumnName, s.SortDirection)).ToList();
            View.GroupColumns = () => GroupColumnDescriptions.Select(g => g.ColumnName).ToList();
            View.ColumnFilter = PassesColumnFilters;
            View.Refreshed += View_Refreshed;
            View.Refresh();
        }
        else
        {
            _displayItems.ResetTo(Enumerable.Empty<object>());
            UpdateSummaries();
        }
        ItemsSourceChanged?.Invoke(this, new GridItemsSourceChangedEventArgs());
    }

    private void View_Refreshed(object sender, EventArgs e)
    {
        if (!Dispatcher.CheckAccess())
        {
            Dispatcher.BeginInvoke(new Action(() => View_Refreshed(sender, e)));
            return;
        }
        if (sender != View)
        {
            return;
        }
        var selected = SelectedItems.ToList();
        var current = CurrentItem;
        EndInnerEdit();
        _displayItems.ResetTo(View.Records.Select(r => r.Data));
        // the selection stays on the records still shown
        foreach (var item in selected.Where(i => _displayItems.Contains(i) && !_inner.SelectedItems.Contains(i)))
        {
            if (_inner.SelectionMode == DataGridSelectionMode.Single)
            {
                _inner.SelectedItem = item;
                break;
            }
            _inner.SelectedItems.Add(item);
        }
        if (current != null && _displayItems.Contains(current))
        {
            _inner.CurrentItem = current;
        }
        UpdateSummaries();
    }

    /// <summary>Whether a record meets the filter conditions of every column.</summary>
    private bool PassesColumnFilters(object record)
    {
        foreach (var column in Columns)
        {
            if (column.FilterPredicates.Count > 0 && !FilterPredicate.MatchesAll(column.FilterPredicates, PropertyAccessProvider.Default.GetValue(record, column.MappingName)))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Adds a column for every value of the items that has none yet, asking AutoGeneratingColumn first.</summary>
    private void GenerateColumns()
    {
        foreach (var (name, type) in ItemProperties(ItemsSource))
        {
            if (Columns.Any(c => c.MappingName == name))
            {
                continue;
            }
            var args = new AutoGeneratingColumnArgs(CreateColumn(name, type));
            AutoGeneratingColumn?.Invoke(this, args);
            if (!args.Cancel && args.Column != null)
            {
                Columns.Add(args.Column);
            }
        }
    }

    private static GridColumn CreateColumn(string name, Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        // A bool value gets a plain text column in this stub, unlike Syncfusion, which generates a
        // check box column for bool properties.
        GridColumn column = type == typeof(DateTime) || type == typeof(DateTimeOffset) ? new GridDateTimeColumn()
            : type == typeof(Uri) ? new GridHyperlinkColumn()
            : type == typeof(decimal) || type == typeof(double) || type == typeof(float) ? new GridNumericColumn()
            : type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) ? new GridNumericColumn { NumberDecimalDigits = 0 }
            : new GridTextColumn();
        column.MappingName = name;
        return column;
    }

    /// <summary>Names and types of the values of the items: a table's columns or the item type's properties.</summary>
    private static IEnumerable<(string Name, Type Type)> ItemProperties(object source)
    {
        var table = source as DataTable ?? (source as DataView)?.Table;
        if (table != null)
        {
            return table.Columns.Cast<DataColumn>().Select(c => (c.ColumnName, c.DataType)).ToList();
        }
        PropertyDescriptorCollection properties = null;
        if (source is ITypedList typed)
        {
            properties = typed.GetItemProperties(null);
        }
        else if (source is IEnumerable items)
        {
            var itemType = source.GetType().GetInterfaces().Concat(new[] { source.GetType() })
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault(t => t != typeof(object));
            var first = itemType == null ? items.Cast<object>().FirstOrDefault() : null;
            properties = itemType != null ? TypeDescriptor.GetProperties(itemType) : first != null ? TypeDescriptor.GetProperties(first) : null;
        }
        return properties == null
            ? Enumerable.Empty<(string, Type)>()
            : properties.Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(p => (p.Name, p.PropertyType)).ToList();
    }

    /// <summary>Refreshes the view, or marks it for refresh while refreshes are deferred.</summary>
    private void RefreshView()
    {
        View?.Refresh();
    }

    #endregion

    #region Columns

    private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (GridColumn column in e.OldItems)
            {
                if (!Columns.Contains(column))
                {
                    column.Owner = null;
                    column.Adapter = null;
                }
            }
        }
        if (e.NewItems != null)
        {
            foreach (GridColumn column in e.NewItems)
            {
                column.Owner = this;
            }
        }
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            foreach (var column in Columns)
            {
                column.Owner = this;
            }
        }
        if (_syncingColumns)
        {
            return;
        }
        RebuildInnerColumns();
        if (e.OldItems?.Cast<GridColumn>().Any(c => c.FilterPredicates.Count > 0) == true
            || e.NewItems?.Cast<GridColumn>().Any(c => c.FilterPredicates.Count > 0) == true)
        {
            RefreshView();
        }
    }

    /// <summary>Shows the columns in the inner grid, in the order of <see cref="Columns"/>.</summary>
    private void RebuildInnerColumns()
    {
        var frozen = FrozenColumnCount;
        _inner.FrozenColumnCount = 0;
        _inner.Columns.Clear();
        foreach (var column in Columns)
        {
            column.Owner = this;
            column.Adapter = new ColumnAdapter(column);
            UpdateAdapter(column);
            _inner.Columns.Add(column.Adapter);
        }
        FrozenColumnCount = frozen;
        ApplyColumnSizer();
        UpdateSortIndicators();
        UpdateSummaries();
    }

    /// <summary>Carries a column's settings over to the WPF column showing it.</summary>
    private void UpdateAdapter(GridColumn column)
    {
        var adapter = column.Adapter;
        if (adapter == null)
        {
            return;
        }
        adapter.Header = HeaderOf(column);
        adapter.Visibility = column.IsHidden ? Visibility.Collapsed : Visibility.Visible;
        adapter.CanUserSort = AllowSorting && column.Effective(GridColumnBase.AllowSortingProperty, AllowSorting);
        adapter.IsReadOnly = !column.Effective(GridColumnBase.AllowEditingProperty, AllowEditing);
        adapter.HeaderStyle = column.HeaderStyle ?? HeaderStyle;
        adapter.SortMemberPath = column.MappingName;
        if (!double.IsNaN(column.Width))
        {
            adapter.Width = new DataGridLength(column.Width);
        }
        else
        {
            adapter.ClearValue(DataGridColumn.WidthProperty);
        }
    }

    private string HeaderOf(GridColumn column)
    {
        var text = column.HeaderText ?? column.MappingName;
        if (ShowSortNumbers && SortColumnDescriptions.Count > 1)
        {
            var index = SortColumnDescriptions.ToList().FindIndex(s => s.ColumnName == column.MappingName);
            if (index >= 0)
            {
                text += " " + (index + 1).ToString(CultureInfo.CurrentCulture);
            }
        }
        return text;
    }

    /// <summary>A column's property changed: its WPF column, cells or the view follow.</summary>
    internal void OnColumnChanged(GridColumn column, DependencyProperty property)
    {
        if (column.Adapter == null)
        {
            return;
        }
        if (property == GridColumnBase.CellStyleSelectorProperty || property == GridColumnBase.CellStyleProperty)
        {
            RefreshCellStyles(column);
            return;
        }
        if (property == GridColumnBase.MappingNameProperty || property == GridColumn.DisplayBindingProperty || property == GridColumnBase.TextAlignmentProperty)
        {
            // cells are built anew for the new binding
            var index = _inner.Columns.IndexOf(column.Adapter);
            var displayIndex = column.Adapter.DisplayIndex;
            column.Adapter = new ColumnAdapter(column);
            UpdateAdapter(column);
            if (index >= 0)
            {
                _inner.Columns[index] = column.Adapter;
                column.Adapter.DisplayIndex = Math.Min(displayIndex, _inner.Columns.Count - 1);
            }
            return;
        }
        UpdateAdapter(column);
        if (property == GridColumnBase.IsHiddenProperty)
        {
            UpdateSummaries();
        }
    }

    internal void OnFilterPredicatesChanged(GridColumn column)
    {
        RefreshView();
        FilterChanged?.Invoke(this, new GridFilterEventArgs(column, column.FilterPredicates));
    }

    private void ApplyColumnSizer()
    {
        _inner.ColumnWidth = ColumnSizer switch
        {
            GridLengthUnitType.Star => new DataGridLength(1, DataGridLengthUnitType.Star),
            GridLengthUnitType.SizeToCells => DataGridLength.SizeToCells,
            GridLengthUnitType.SizeToHeader => DataGridLength.SizeToHeader,
            GridLengthUnitType.None => new DataGridLength(150),
            _ => DataGridLength.Auto
        };
        if (ColumnSizer is GridLengthUnitType.AutoWithLastColumnFill or GridLengthUnitType.AutoLastColumnFill)
        {
            var last = Columns.LastOrDefault(c => !c.IsHidden && double.IsNaN(c.Width));
            if (last?.Adapter != null)
            {
                last.Adapter.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            }
        }
    }

    /// <summary>Clears the filter conditions of every column.</summary>
    public void ClearFilters()
    {
        using (View?.DeferRefresh())
        {
            foreach (var column in Columns.Where(c => c.FilterPredicates.Count > 0))
            {
                column.FilterPredicates.Clear();
            }
        }
    }

    #endregion

    #region Sorting and grouping

    private void SortColumnDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateSortIndicators();
        RefreshView();
    }

    /// <summary>Header arrows (and numbers) show the sort columns.</summary>
    private void UpdateSortIndicators()
    {
        foreach (var column in Columns.Where(c => c.Adapter != null))
        {
            var sort = SortColumnDescriptions.FirstOrDefault(s => s.ColumnName == column.MappingName);
            column.Adapter.SortDirection = sort?.SortDirection;
            column.Adapter.Header = HeaderOf(column);
        }
    }

    /// <summary>
    /// A header click sorts by its column: ascending, then descending, then (with tri-state sorting)
    /// not at all. With Ctrl held the column is added to the present sort, otherwise it replaces it.
    /// </summary>
    internal void SortByHeader(GridColumn column)
    {
        if (!AllowSorting || !column.Effective(GridColumnBase.AllowSortingProperty, AllowSorting) || string.IsNullOrEmpty(column.MappingName))
        {
            return;
        }
        var existing = SortColumnDescriptions.FirstOrDefault(s => s.ColumnName == column.MappingName);
        ListSortDirection? next = existing == null ? ListSortDirection.Ascending
            : existing.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending
            : AllowTriStateSorting ? null : ListSortDirection.Ascending;
        var keepOthers = (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0;

        var result = keepOthers ? SortColumnDescriptions.ToList() : SortColumnDescriptions.Where(s => s == existing).ToList();
        var index = existing == null ? result.Count : result.IndexOf(existing);
        result.Remove(existing);
        var added = new List<SortColumnDescription>();
        if (next != null)
        {
            var description = new SortColumnDescription { ColumnName = column.MappingName, SortDirection = next.Value };
            result.Insert(Math.Min(index, result.Count), description);
            added.Add(description);
        }

        var changing = new GridSortColumnsChangingEventArgs(added);
        SortColumnsChanging?.Invoke(this, changing);
        if (changing.Cancel)
        {
            return;
        }
        using (View?.DeferRefresh())
        {
            SortColumnDescriptions.Clear();
            foreach (var description in result)
            {
                SortColumnDescriptions.Add(description);
            }
        }
        SortColumnsChanged?.Invoke(this, new GridSortColumnsChangedEventArgs(added));
    }

    private void GroupColumnDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        EndInnerEdit();
        using (_display.DeferRefresh())
        {
            _display.GroupDescriptions.Clear();
            foreach (var description in GroupColumnDescriptions)
            {
                _display.GroupDescriptions.Add(new KeyGroupDescription(description.ColumnName));
            }
        }
        UpdateGroupDropArea();
        RefreshView();
    }

    private void UpdateGroupDropArea()
    {
        _groupDropArea.Visibility = ShowGroupDropArea ? Visibility.Visible : Visibility.Collapsed;
        _groupDropAreaText.Text = GroupColumnDescriptions.Count == 0
            ? GroupDropAreaText
            : string.Join("  >  ", GroupColumnDescriptions.Select(g => Columns.FirstOrDefault(c => c.MappingName == g.ColumnName)?.HeaderText ?? g.ColumnName));
    }

    public void ExpandAllGroup()
    {
        SetGroupsExpanded(true);
    }

    public void CollapseAllGroup()
    {
        SetGroupsExpanded(false);
    }

    private void SetGroupsExpanded(bool expanded)
    {
        foreach (var expander in Descendants<Expander>(_inner))
        {
            expander.IsExpanded = expanded;
        }
        if (View?.TopLevelGroup != null)
        {
            SetExpanded(View.TopLevelGroup, expanded);
        }
    }

    private static void SetExpanded(Group group, bool expanded)
    {
        group.IsExpanded = expanded;
        foreach (var child in group.Groups ?? Enumerable.Empty<Group>())
        {
            SetExpanded(child, expanded);
        }
    }

    /// <summary>Group rows: an expander captioned by GroupCaptionTextFormat and the group summaries.</summary>
    private GroupStyle CreateGroupStyle()
    {
        var caption = new FrameworkElementFactory(typeof(TextBlock));
        caption.SetBinding(TextBlock.TextProperty, new Binding { Converter = new GroupCaptionConverter(this) });
        caption.SetValue(TextBlock.FontWeightProperty, FontWeights.SemiBold);

        var expander = new FrameworkElementFactory(typeof(Expander));
        expander.SetBinding(Expander.IsExpandedProperty, new Binding(nameof(AutoExpandGroups)) { Source = this, Mode = BindingMode.OneTime });
        expander.SetValue(HeaderedContentControl.HeaderTemplateProperty, new DataTemplate { VisualTree = caption });
        expander.SetBinding(HeaderedContentControl.HeaderProperty, new Binding());
        expander.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

        var style = new Style(typeof(GroupItem));
        style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(GroupItem)) { VisualTree = expander }));
        return new GroupStyle { ContainerStyle = style };
    }

    /// <summary>Groups by the value of a column; the group name keeps the column it came from.</summary>
    private sealed class KeyGroupDescription : GroupDescription
    {
        private readonly string _column;

        public KeyGroupDescription(string column)
        {
            _column = column;
        }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            return new GroupKey(_column, CollectionViewAdv.Normalize(PropertyAccessProvider.Default.GetValue(item, _column)));
        }
    }

    private sealed record GroupKey(string Column, object Value)
    {
        public override string ToString() => Convert.ToString(Value, CultureInfo.CurrentCulture);
    }

    private sealed class GroupCaptionConverter : IValueConverter
    {
        private readonly SfDataGrid _grid;

        public GroupCaptionConverter(SfDataGrid grid)
        {
            _grid = grid;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not CollectionViewGroup group)
            {
                return value;
            }
            var key = group.Name as GroupKey;
            var items = Leaves(group).ToList();
            var column = _grid.Columns.FirstOrDefault(c => c.MappingName == key?.Column);
            var text = (_grid.GroupCaptionTextFormat ?? "{Key}")
                .Replace("{ColumnName}", column?.HeaderText ?? key?.Column)
                .Replace("{Key}", System.Convert.ToString(key?.Value ?? group.Name, culture))
                .Replace("{ItemsCount}", items.Count.ToString(culture));
            // Group summary rows are appended to each group's caption text in this stub;
            // Syncfusion shows them as separate summary rows at the end of each group and keeps
            // caption summaries apart.
            var summaries = _grid.GroupSummaryRows.SelectMany(r => r.SummaryColumns).Select(c => SummaryCaption(c, items)).ToList();
            return summaries.Count == 0 ? text : text + "    " + string.Join("   ", summaries);
        }

        private string SummaryCaption(GridSummaryColumn summary, IList<object> items)
        {
            var column = _grid.Columns.FirstOrDefault(c => c.MappingName == summary.MappingName);
            return (column?.HeaderText ?? summary.MappingName) + ": " + summary.Compute(items);
        }

        private static IEnumerable<object> Leaves(CollectionViewGroup group)
        {
            foreach (var item in group.Items)
            {
                if (item is CollectionViewGroup child)
                {
                    foreach (var leaf in Leaves(child))
                    {
                        yield return leaf;
                    }
                }
                else
                {
                    yield return item;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    #endregion

    #region Summaries

    private void SummaryRows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var row in e.NewItems?.Cast<GridSummaryRow>() ?? Enumerable.Empty<GridSummaryRow>())
        {
            row.SummaryColumns.CollectionChanged -= SummaryColumns_CollectionChanged;
            row.SummaryColumns.CollectionChanged += SummaryColumns_CollectionChanged;
        }
        UpdateSummaries();
    }

    private void SummaryColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateSummaries();
    }

    /// <summary>
    /// The table summary bar under the rows: each summary under its column, or the row's summaries on
    /// one line when it shows them in row. Group summaries are refreshed with the group captions.
    /// </summary>
    private void UpdateSummaries()
    {
        // Table summaries always go in one bar under the rows in this stub; Syncfusion's table
        // summary rows are rows of the grid and can also be placed at the top.
        _summaryBar.Children.Clear();
        var rows = TableSummaryRows.Where(r => r.SummaryColumns.Count > 0).ToList();
        _summaryBar.Visibility = rows.Count > 0 && View != null ? Visibility.Visible : Visibility.Collapsed;
        if (View == null || rows.Count == 0)
        {
            return;
        }
        var items = View.Records.Select(r => r.Data).ToList();
        var inColumns = rows.Where(r => !r.ShowSummaryInRow).SelectMany(r => r.SummaryColumns).ToList();
        foreach (var column in Columns.Where(c => c.Adapter != null).OrderBy(c => c.Adapter.DisplayIndex))
        {
            var text = new TextBlock
            {
                Margin = new Thickness(0, 2, 0, 2),
                Padding = new Thickness(3, 0, 3, 0),
                TextAlignment = TextAlignment.Right,
                TextTrimming = TextTrimming.CharacterEllipsis,
                FontWeight = FontWeights.SemiBold,
                Visibility = column.IsHidden ? Visibility.Collapsed : Visibility.Visible,
                Text = string.Join(" ", inColumns.Where(s => s.MappingName == column.MappingName).Select(s => s.Compute(items)))
            };
            text.SetBinding(WidthProperty, new Binding(nameof(DataGridColumn.ActualWidth)) { Source = column.Adapter });
            _summaryBar.Children.Add(text);
        }
        foreach (var row in rows.Where(r => r.ShowSummaryInRow))
        {
            _summaryBar.Children.Add(new TextBlock
            {
                Margin = new Thickness(6, 2, 6, 2),
                FontWeight = FontWeights.SemiBold,
                Text = (string.IsNullOrEmpty(row.Title) ? string.Empty : row.Title + " ")
                    + string.Join("   ", row.SummaryColumns.Select(s => s.Compute(items)))
            });
        }
        // group captions carry the group summaries
        if (GroupColumnDescriptions.Count > 0 && GroupSummaryRows.Count > 0)
        {
            EndInnerEdit();
            _display.Refresh();
        }
    }

    /// <summary>An open edit is committed before the shown items are rebuilt (the view refuses it while editing).</summary>
    private void EndInnerEdit()
    {
        if (_display.IsEditingItem || _display.IsAddingNew)
        {
            _inner.CommitEdit(DataGridEditingUnit.Row, true);
        }
        if (_display.IsEditingItem)
        {
            _display.CommitEdit();
        }
        if (_display.IsAddingNew)
        {
            _display.CancelNew();
        }
    }

    #endregion

    /// <summary>The items the inner grid shows, replaced all at once after each view refresh.</summary>
    private sealed class DisplayItems : ObservableCollection<object>
    {
        public void ResetTo(IEnumerable<object> items)
        {
            Items.Clear();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    internal static IEnumerable<T> Descendants<T>(DependencyObject root) where T : DependencyObject
    {
        if (root == null)
        {
            yield break;
        }
        var count = VisualTreeHelper.GetChildrenCount(root);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            if (child is T match)
            {
                yield return match;
            }
            foreach (var descendant in Descendants<T>(child))
            {
                yield return descendant;
            }
        }
    }
}
