/*
 * Wraps a Syncfusion SfDataGrid in a Windows Forms user control through an ElementHost, and offers
 * a Windows Forms style API for binding, multi-column sorting, filtering, grouping, summaries,
 * coloring, layout strings and Excel export. Data set through DataSource, DataMember or
 * SetDataBinding is resolved into the grid's ItemsSource; the grid then regenerates its columns
 * and InitializeLayout is raised. Each generated column passes through format replacement and then
 * InitializeColumn. Grid events are subscribed in AttachGrid and passed on as the control's own
 * After… events, and DetachGrid removes them on disposal. Row and cell colors come from style
 * selectors that call back into the control: InitializeRow handlers decide each row's appearance,
 * and sealed styles are cached per color combination. The per-column formats in _columnFormats are
 * shared by the display, GetCellText, the quick filter and the export.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Serilog;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Shared;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ModuleSettings;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.XlsIO;
using static Dalnetix.Common.Service.Contract.Settings.ExportDataSettings;
using VisualTree = System.Windows.Media.VisualTreeHelper;
using LogicalTree = System.Windows.LogicalTreeHelper;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;
using Brush = System.Windows.Media.Brush;
using Group = Syncfusion.Data.Group;
using BindingSource = System.Windows.Forms.BindingSource;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Multi-sort grid based on Syncfusion SfDataGrid hosted in a Windows Forms user control:
    /// sortable by several columns at once, filtering, grouping, summaries, row and cell colors,
    /// layout persistence and Excel export.
    /// </summary>
    [ToolboxItem(true)]
    public class SfMultiSortGrid : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Runs once per type before the first instance is built, so grid localization is
        /// registered before any grid exists.
        /// </summary>
        static SfMultiSortGrid()
        {
            SfGridLocalization.Register();
        }

        /// <summary>
        /// Logger with this class as source context; theme, layout and link failures are logged
        /// here instead of being thrown.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<SfMultiSortGrid>();

        /// <summary>
        /// Lower bound in points for Ctrl+wheel zoom; a wheel step never takes the font below it.
        /// </summary>
        private const float MinFontSize = 8.25f;
        /// <summary>
        /// Relative pack URI of the control's resource dictionary; it is merged into the host's
        /// resources before the App.DataGrid style is looked up.
        /// </summary>
        private const string StylesUri = "/dalnetix.Client.Win.App;component/Controls/SfMultiSortGrid.Styles.xaml";

        private readonly SfDataGrid _grid;
        /// <summary>
        /// A single selector instance; RefreshRowAppearance assigns this same object again to make
        /// the grid re-select row styles.
        /// </summary>
        private readonly RowAppearanceSelector _rowStyleSelector;
        /// <summary>
        /// Cache of sealed row styles keyed by the appearance an InitializeRow handler returned, so
        /// all rows with the same back color, fore color and bold flag share one Style object.
        /// </summary>
        private readonly Dictionary<(Color Back, Color Fore, bool Bold), Style> _rowStyles = new Dictionary<(Color, Color, bool), Style>();
        /// <summary>
        /// Display formats per mapping name, kept even for columns that do not exist yet; read when
        /// columns are generated, by GetCellText (and so by the quick filter) and by the Excel
        /// export.
        /// </summary>
        private readonly Dictionary<string, string> _columnFormats = new Dictionary<string, string>();

        private object _dataSource;
        private string _dataMember;
        /// <summary>
        /// Last current item reported through AfterRowActivate; compared in Grid_CurrentItemChanged
        /// so the event fires only on a real change, and reset to null on every rebind.
        /// </summary>
        private object _activeRow;
        private string _headerTooltipMessage;
        /// <summary>
        /// Mapping name of the header the left button was last pressed on; Grid_SortColumnsChanging
        /// takes and clears it to tell a shift-click on a header apart from other sort changes.
        /// </summary>
        private string _pressedHeaderColumn;
        /// <summary>
        /// Grid-relative position where a possible selection drag began; null while no drag is
        /// pending.
        /// </summary>
        private Point? _dragStart;
        /// <summary>
        /// Handle of the view's deferred refresh opened by BeginUpdate; disposing it ends the
        /// deferral and refreshes the view.
        /// </summary>
        private IDisposable _deferRefresh;
        /// <summary>
        /// Set once DetachGrid has run, so a second Dispose does not unsubscribe again.
        /// </summary>
        private bool _detached;
        /// <summary>
        /// Trimmed quick filter text, or null while no quick filter is active.
        /// </summary>
        private string _quickFilter;
        /// <summary>
        /// Descriptor of the grid's CurrentItem dependency property; AttachGrid registers a
        /// value-changed callback through it and DetachGrid removes it.
        /// </summary>
        private readonly DependencyPropertyDescriptor _currentItemDescriptor =
            DependencyPropertyDescriptor.FromProperty(SfDataGrid.CurrentItemProperty, typeof(SfDataGrid));

        /// <summary>
        /// Designer container, disposed together with the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Windows Forms host that receives the WPF content at the end of the constructor.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost gridHost;

        public SfMultiSortGrid()
        {
            // Must run first: it creates gridHost and sets Font, which reaches ApplyFont while
            // _grid is still null.
            InitializeComponent();

            // The selector keeps a reference back to this control and is created before the grid
            // so the initializer below can use it.
            _rowStyleSelector = new RowAppearanceSelector(this);
            // Defaults match the DefaultValue attributes of the wrapper properties: read-only,
            // row-based selection and navigation, multi-column sort with sort numbers and
            // tri-state toggling, no group drop area.
            _grid = new SfDataGrid
            {
                AutoGenerateColumns = true,
                AllowSorting = true,
                AllowTriStateSorting = true,
                ShowSortNumbers = true,
                AllowFiltering = true,
                AllowGrouping = true,
                ShowGroupDropArea = false,
                AllowEditing = false,
                AllowDeleting = false,
                AllowResizingColumns = true,
                AllowDraggingColumns = true,
                SelectionMode = GridSelectionMode.Extended,
                SelectionUnit = GridSelectionUnit.Row,
                NavigationMode = NavigationMode.Row,
                ColumnSizer = GridLengthUnitType.Auto,
                ShowToolTip = true,
                RowStyleSelector = _rowStyleSelector
            };
            // Handlers are wired before ItemsSource is ever set, so the first binding already
            // raises InitializeLayout and InitializeColumn; ApplyFont then sizes the grid from the
            // Font set by InitializeComponent.
            AttachGrid();
            ApplyFont();

            // In the designer the constructor stops here: the ElementHost stays empty and no theme
            // or resource dictionary is loaded.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            // The grid is wrapped in a WPF UserControl so that theme dictionaries and the
            // background resource can be put on a container around it.
            var host = new UserControl { Content = _grid };
            // A failure while loading the theme, the styles or the App.DataGrid resource is logged
            // and the grid is still hosted, keeping whatever styling was applied before the
            // failure.
            try
            {
                WpfStyleHelper.ApplyColorTheme(host, "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", true);
                host.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(StylesUri, UriKind.Relative) });
                // A resource reference rather than a fixed brush, so the background follows the
                // App.InputBackground resource from the merged dictionaries.
                host.SetResourceReference(Control.BackgroundProperty, "App.InputBackground");
                _grid.Style = (Style)host.FindResource("App.DataGrid");
            }
            catch (Exception e)
            {
                Log.Warning(e, "Theme could not be applied to grid {Name}", Name);
            }
            // Only now does the WPF content enter the Windows Forms host.
            gridHost.Child = host;
        }

        /// <summary>
        /// Designer-style setup: an ElementHost docked to fill the control, scaling turned off and
        /// a 9 pt font; setting Font here raises OnFontChanged before _grid exists.
        /// </summary>
        private void InitializeComponent()
        {
            gridHost = new System.Windows.Forms.Integration.ElementHost();
            SuspendLayout();
            // 
            // gridHost
            // 
            gridHost.BackColor = System.Drawing.Color.White;
            gridHost.Dock = System.Windows.Forms.DockStyle.Fill;
            gridHost.Location = new System.Drawing.Point(0, 0);
            gridHost.Name = "gridHost";
            gridHost.Size = new System.Drawing.Size(400, 250);
            gridHost.TabIndex = 0;
            gridHost.Child = null;
            // 
            // SfMultiSortGrid
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(gridHost);
            Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Name = "SfMultiSortGrid";
            Size = new System.Drawing.Size(400, 250);
            ResumeLayout(false);
        }

        #region Events

        /// <summary>Layout has to be rebuilt (columns, summaries, captions)</summary>
        public event EventHandler InitializeLayout;
        /// <summary>A column is being generated or regenerated</summary>
        public event EventHandler<AutoGeneratingColumnArgs> InitializeColumn;
        /// <summary>A row is about to be displayed and may be colored</summary>
        public event EventHandler<SfGridInitializeRowEventArgs> InitializeRow;
        /// <summary>
        /// Raised for a left-button double click on a data record; group rows are filtered out in
        /// Grid_CellDoubleTapped.
        /// </summary>
        public event EventHandler<SfGridRowEventArgs> DoubleClickRow;
        /// <summary>
        /// Raised for a left-button click on a data record; group rows never reach it.
        /// </summary>
        public event EventHandler<SfGridRowEventArgs> CellClick;
        /// <summary>Active row changed</summary>
        public event EventHandler AfterRowActivate;
        /// <summary>
        /// Raised from the grid's SelectionChanged and also directly by ActiveRow, SelectAll and
        /// ClearSelection.
        /// </summary>
        public event EventHandler AfterSelectChange;
        /// <summary>
        /// Raised from the grid's SortColumnsChanged and also directly by SortBy, ClearSorting and
        /// ToggleSort.
        /// </summary>
        public event EventHandler AfterSortChange;
        /// <summary>
        /// Raised from the grid's FilterChanged and also directly by AddColumnFilter, ClearFilters
        /// and SetQuickFilter.
        /// </summary>
        public event EventHandler AfterRowFilterChanged;
        /// <summary>
        /// Raised for every change of the group column descriptions, including those made by
        /// GroupBy and ClearGrouping.
        /// </summary>
        public event EventHandler AfterGroupByChange;
        /// <summary>
        /// Raised after a column drop and after a double-click resize. It is posted through the
        /// dispatcher, so the grid has already applied the change when listeners run.
        /// </summary>
        public event EventHandler AfterColPosChanged;
        /// <summary>Left button dragged from a cell while rows are selected; a listener may start a drag operation</summary>
        public event CancelEventHandler SelectionDrag;
        /// <summary>Link clicked inside a cell linked by <see cref="SetColumnHtmlLinks"/></summary>
        public event EventHandler<SfGridLinkEventArgs> LinkClicked;

        #endregion

        #region Grid API

        /// <summary>
        /// Direct access to the wrapped grid for settings this wrapper does not expose.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SfDataGrid Grid => _grid;

        /// <summary>
        /// Live column collection of the grid; changes to it affect the grid at once.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Columns Columns => _grid.Columns;

        /// <summary>
        /// Setting the message reapplies column defaults to every existing column: a non-empty text
        /// turns header tooltips on and an empty one turns them off. Grid_CellToolTipOpening shows
        /// the text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HeaderTooltipMessage
        {
            get => _headerTooltipMessage;
            set
            {
                _headerTooltipMessage = value;
                foreach (var column in _grid.Columns)
                {
                    ApplyColumnDefaults(column);
                }
            }
        }

        /// <summary>
        /// Each assignment rebinds, even when the same object is set again, which clears generated
        /// columns and the remembered active row.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        /// <summary>
        /// The member is applied at once only when a source already exists; otherwise it waits for
        /// DataSource or SetDataBinding.
        /// </summary>
        [Category("Data")]
        [DefaultValue(null)]
        public string DataMember
        {
            get => _dataMember;
            set
            {
                _dataMember = value;
                if (_dataSource != null)
                {
                    Bind();
                }
            }
        }

        /// <summary>
        /// This and the following pass-through properties read and write the grid directly without
        /// keeping a copy in the control.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AutoGenerateColumns
        {
            get => _grid.AutoGenerateColumns;
            set => _grid.AutoGenerateColumns = value;
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowSorting
        {
            get => _grid.AllowSorting;
            set => _grid.AllowSorting = value;
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowTriStateSorting
        {
            get => _grid.AllowTriStateSorting;
            set => _grid.AllowTriStateSorting = value;
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowFiltering
        {
            get => _grid.AllowFiltering;
            set => _grid.AllowFiltering = value;
        }

        /// <summary>
        /// Maps to a filter row fixed at the top; any position other than None reads back as true.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowFilterRow
        {
            get => _grid.FilterRowPosition != FilterRowPosition.None;
            set => _grid.FilterRowPosition = value ? FilterRowPosition.FixedTop : FilterRowPosition.None;
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowGrouping
        {
            get => _grid.AllowGrouping;
            set => _grid.AllowGrouping = value;
        }

        /// <summary>
        /// Visibility and the expanded state of the drop area are switched together.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowGroupDropArea
        {
            get => _grid.ShowGroupDropArea;
            set
            {
                _grid.ShowGroupDropArea = value;
                _grid.IsGroupDropAreaExpanded = value;
            }
        }

        /// <summary>
        /// Prompt text of the group drop area, stored on the grid.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GroupByBoxPrompt
        {
            get => _grid.GroupDropAreaText;
            set => _grid.GroupDropAreaText = value;
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoExpandGroups
        {
            get => _grid.AutoExpandGroups;
            set => _grid.AutoExpandGroups = value;
        }

        /// <summary>
        /// Turning editing on switches the grid to cell-by-cell navigation; turning it off goes
        /// back to whole-row navigation.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowEditing
        {
            get => _grid.AllowEditing;
            set
            {
                _grid.AllowEditing = value;
                _grid.NavigationMode = value ? NavigationMode.Cell : NavigationMode.Row;
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowResizingColumns
        {
            get => _grid.AllowResizingColumns;
            set => _grid.AllowResizingColumns = value;
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowDraggingColumns
        {
            get => _grid.AllowDraggingColumns;
            set => _grid.AllowDraggingColumns = value;
        }

        [Category("Behavior")]
        [DefaultValue(GridSelectionMode.Extended)]
        public GridSelectionMode SelectionMode
        {
            get => _grid.SelectionMode;
            set => _grid.SelectionMode = value;
        }

        [Category("Layout")]
        [DefaultValue(GridLengthUnitType.Auto)]
        public GridLengthUnitType ColumnSizer
        {
            get => _grid.ColumnSizer;
            set => _grid.ColumnSizer = value;
        }

        [Category("Layout")]
        [DefaultValue(0)]
        public int FrozenColumnCount
        {
            get => _grid.FrozenColumnCount;
            set => _grid.FrozenColumnCount = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ActiveRow
        {
            // Returns the grid's current item, which may be null.
            get => _grid.CurrentItem;
            set
            {
                // Null clears the selection, which raises AfterSelectChange, instead of setting a
                // null current item.
                if (value == null)
                {
                    ClearSelection();
                    return;
                }

                // The row becomes both the selected and the current item and is then scrolled into
                // view; AfterRowActivate follows from the CurrentItem change through
                // Grid_CurrentItemChanged.
                _grid.SelectedItem = value;
                _grid.CurrentItem = value;
                ScrollToRow(value);
                AfterSelectChange?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Null when there is no current row or when the source is not a data table or data view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow ActiveDataRow => (ActiveRow as DataRowView)?.Row;

        /// <summary>
        /// Mapping name of the current column; null when no cell is current.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActiveColumn => _grid.CurrentColumn?.MappingName;

        /// <summary>
        /// A snapshot copy; later selection changes do not alter the returned list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<object> SelectedRows => _grid.SelectedItems.Cast<object>().ToList();

        /// <summary>
        /// Only selected items that are DataRowViews are included, so for sources other than tables
        /// the list is empty.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<DataRow> SelectedDataRows =>
            _grid.SelectedItems.OfType<DataRowView>().Select(r => r.Row).ToList();

        /// <summary>Rows of the filtered view, group headers excluded</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<object> Rows => DisplayedRecords().ToList();

        /// <summary>
        /// Counts rows of the source, not of the filtered view; FilteredRowCount gives the filtered
        /// number.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowCount
        {
            get
            {
                // A DataView counts its whole table, so the view's own RowFilter is not applied
                // here. Other collections report their Count, plain enumerables are enumerated
                // once, and null or any other source gives 0.
                return _grid.ItemsSource switch
                {
                    null => 0,
                    DataTable table => CountRows(table),
                    DataView view => CountRows(view.Table),
                    ICollection col => col.Count,
                    IEnumerable en => en.Cast<object>().Count(),
                    _ => 0
                };
            }
        }

        /// <summary>
        /// Deleted and detached rows are skipped: a table with 5 rows, one of them marked Deleted,
        /// reports 4.
        /// </summary>
        private static int CountRows(DataTable table)
        {
            return table == null ? 0 : table.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);
        }

        /// <summary>
        /// Number of records left in the view after filtering; 0 before any view exists.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FilteredRowCount => _grid.View?.Records.Count ?? 0;

        /// <summary>
        /// Counts top-level groups only; nested groups are not included, and the result is 0 while
        /// nothing is grouped.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int GroupCount
        {
            get
            {
                if (_grid.GroupColumnDescriptions.Count == 0)
                {
                    return 0;
                }
                return _grid.View?.TopLevelGroup?.Groups?.Count ?? 0;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedRowCount => _grid.SelectedItems.Count;

        /// <summary>
        /// Any exception while reading the session setting falls back to showing tooltips.
        /// </summary>
        private static bool ShowTooltips
        {
            get
            {
                try
                {
                    return AppSession.Instance.ShowTooltipsOnGrid;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Sets the data source and the data member (table of a DataSet) in one call
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            // Both fields are set before a single Bind, while setting DataSource and then
            // DataMember can bind twice.
            _dataSource = dataSource;
            _dataMember = dataMember;
            Bind();
        }

        /// <summary>
        /// Any open BeginUpdate deferral is ended first, because it belongs to the view that the
        /// new ItemsSource replaces.
        /// </summary>
        private void Bind()
        {
            EndUpdate();
            _activeRow = null;
            // Generated columns are cleared so the new source regenerates them; with
            // AutoGenerateColumns off the existing columns stay and must fit the new source.
            if (_grid.AutoGenerateColumns)
            {
                _grid.Columns.Clear();
            }
            // Assigning ItemsSource raises ItemsSourceChanged, which becomes InitializeLayout for
            // listeners.
            _grid.ItemsSource = ResolveItemsSource(_dataSource, _dataMember);
        }

        /// <summary>
        /// A DataSet without a member gives its first table, or null when it has no tables; a
        /// member name that the set does not contain gives null from the table collection.
        /// </summary>
        private static object ResolveItemsSource(object dataSource, string dataMember)
        {
            switch (dataSource)
            {
                case DataSet ds:
                    if (string.IsNullOrEmpty(dataMember))
                    {
                        return ds.Tables.Count > 0 ? ds.Tables[0] : null;
                    }
                    return ds.Tables[dataMember];
                case BindingSource bs:
                    // A BindingSource whose list is a DataView is unwrapped to that view; any
                    // other BindingSource is used as the source itself.
                    return bs.List as DataView ?? dataSource;
                default:
                    return dataSource;
            }
        }

        public object GetCellValue(object row, string columnName)
        {
            // A null row or an empty column name gives null.
            if (row == null || string.IsNullOrEmpty(columnName))
            {
                return null;
            }
            if (row is DataRowView dataRow)
            {
                // A name that is not a column of the row's table yields null instead of an
                // exception.
                return dataRow.Row.Table.Columns.Contains(columnName) ? dataRow[columnName] : null;
            }
            // Other item types are read through the view's property accessor; null while there is
            // no view.
            return _grid.View?.GetPropertyAccessProvider().GetValue(row, columnName);
        }

        /// <summary>Cell text formatted the same way the grid displays it</summary>
        public string GetCellText(object row, string columnName)
        {
            // Null and DBNull both give an empty string.
            var value = GetCellValue(row, columnName);
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            // With format N2 stored for the column, 1234.5 becomes 1,234.50 in an English culture;
            // without a stored format the value is converted with the current culture.
            return _columnFormats.TryGetValue(columnName, out var format)
                ? string.Format(CultureInfo.CurrentCulture, "{0:" + format + "}", value)
                : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Rows of the filtered view, group headers excluded and flattened</summary>
        private IEnumerable<object> DisplayedRecords()
        {
            var view = _grid.View;
            if (view == null)
            {
                return Enumerable.Empty<object>();
            }
            // While grouping is active the records are gathered from the group tree so their order
            // follows the groups; otherwise the flat record list of the view is used.
            if (_grid.GroupColumnDescriptions.Count > 0 && view.TopLevelGroup != null)
            {
                return GroupRecords(view.TopLevelGroup);
            }
            return view.Records.Select(r => r.Data);
        }

        /// <summary>
        /// Depth-first and lazy: the records of nested groups come before a group's own records,
        /// and each record is yielded as its underlying data object.
        /// </summary>
        private static IEnumerable<object> GroupRecords(Group group)
        {
            if (group.Groups != null)
            {
                foreach (var child in group.Groups)
                {
                    foreach (var record in GroupRecords(child))
                    {
                        yield return record;
                    }
                }
            }
            if (group.Records != null)
            {
                foreach (var record in group.Records)
                {
                    yield return record.Data;
                }
            }
        }

        /// <summary>
        /// First column whose mapping name matches exactly, case included, or null; the setters
        /// below do nothing for unknown names.
        /// </summary>
        public GridColumn GetColumn(string mappingName)
        {
            return _grid.Columns.FirstOrDefault(c => c.MappingName == mappingName);
        }

        public bool ColumnExists(string mappingName)
        {
            return GetColumn(mappingName) != null;
        }

        public void SetColumnVisible(string mappingName, bool visible)
        {
            var column = GetColumn(mappingName);
            if (column != null)
            {
                column.IsHidden = !visible;
            }
        }

        public void SetColumnCaption(string mappingName, string caption)
        {
            var column = GetColumn(mappingName);
            if (column != null)
            {
                column.HeaderText = caption;
            }
        }

        public void SetColumnWidth(string mappingName, double width)
        {
            var column = GetColumn(mappingName);
            if (column != null)
            {
                column.Width = width;
            }
        }

        public void SetColumnPosition(string mappingName, int position)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            var current = _grid.Columns.IndexOf(column);
            // Clamped to the valid range: with 5 columns, position 9 becomes 4 and -2 becomes 0.
            var target = Math.Max(0, Math.Min(position, _grid.Columns.Count - 1));
            if (current == target)
            {
                return;
            }
            // Removed and inserted again rather than moved; the insert reaches
            // Columns_CollectionChanged, which reapplies the column defaults.
            _grid.Columns.RemoveAt(current);
            _grid.Columns.Insert(target, column);
        }

        /// <summary>Turns the column into a clickable <see cref="GridHyperlinkColumn"/></summary>
        public void SetColumnHyperlink(string mappingName)
        {
            // Unknown columns and columns that are already hyperlink columns are left alone.
            var column = GetColumn(mappingName);
            if (column == null || column is GridHyperlinkColumn)
            {
                return;
            }
            // Replacing by index keeps the column's position, and only mapping name, caption,
            // visibility and width are copied to the new column. A click on the link raises
            // CurrentCellRequestNavigate, handled in Grid_CurrentCellRequestNavigate.
            _grid.Columns[_grid.Columns.IndexOf(column)] = new GridHyperlinkColumn
            {
                MappingName = column.MappingName,
                HeaderText = column.HeaderText,
                IsHidden = column.IsHidden,
                Width = column.Width
            };
        }

        /// <summary>
        /// Column content is HTML which may contain anchors (<c>&lt;a href="..."&gt;text&lt;/a&gt;</c>),
        /// each of them shown underlined and clickable raising <see cref="LinkClicked"/>;
        /// plain text cells are shown as they are
        /// </summary>
        public void SetColumnHtmlLinks(string mappingName)
        {
            var column = GetColumn(mappingName);
            // Columns that are already template columns are left alone, so calling this twice does
            // not rebuild the template.
            if (column == null || column is GridTemplateColumn)
            {
                return;
            }
            // Template for one chunk: an underlined TextBlock in the App.Link color with a hand
            // cursor, showing the Text of an SfGridLink.
            var link = new FrameworkElementFactory(typeof(TextBlock));
            link.SetBinding(TextBlock.TextProperty, new Binding("Text"));
            link.SetResourceReference(TextBlock.ForegroundProperty, "App.Link");
            link.SetValue(TextBlock.TextDecorationsProperty, TextDecorations.Underline);
            link.SetValue(FrameworkElement.CursorProperty, Cursors.Hand);
            link.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 8, 0));
            // The TextBlock's DataContext is the SfGridLink, so the row is taken from the
            // DataContext of the enclosing ItemsControl. Plain text chunks are SfGridLink items
            // too, so clicking one raises LinkClicked with a null Ref.
            link.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler((s, e) =>
            {
                if (((FrameworkElement)s).DataContext is SfGridLink l)
                {
                    var row = FindAncestor<ItemsControl>((DependencyObject)s)?.DataContext;
                    LinkClicked?.Invoke(this, new SfGridLinkEventArgs(mappingName, l.Ref, row, l.Text));
                }
            }));
            // The chunks of one cell are laid out side by side.
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var links = new FrameworkElementFactory(typeof(ItemsControl));
            // The cell value is bound by its path (BindingPath gives indexer syntax for table
            // rows) and split into chunks by HtmlLinksConverter.
            links.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(BindingPath(mappingName)) { Converter = HtmlLinksConverter.Instance });
            links.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(panel));
            links.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = link });
            links.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            links.SetValue(FrameworkElement.MarginProperty, new Thickness(3, 0, 3, 0));
            // As with hyperlink columns, only mapping name, caption, visibility and width carry
            // over to the template column.
            _grid.Columns[_grid.Columns.IndexOf(column)] = new GridTemplateColumn
            {
                MappingName = column.MappingName,
                HeaderText = column.HeaderText,
                IsHidden = column.IsHidden,
                Width = column.Width,
                CellTemplate = new DataTemplate { VisualTree = links }
            };
        }

        /// <summary>
        /// Colors each cell from its own raw value; Color.Empty from the function means no style,
        /// and a null function removes the column's cell style selector.
        /// </summary>
        public void SetColumnBackColor(string mappingName, Func<object, Color> colorOfValue)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            column.CellStyleSelector = colorOfValue == null ? null : new ValueBackColorSelector(this, mappingName, colorOfValue);
        }

        /// <summary>
        /// One fixed color for the whole column with a contrasting text color; Color.Empty removes
        /// the selector. Rows that get a back color from InitializeRow keep it instead.
        /// </summary>
        public void SetColumnBackColor(string mappingName, Color color)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            column.CellStyleSelector = color.IsEmpty ? null : new ColumnBackColorSelector(this, CreateCellStyle(color));
        }

        /// <summary>
        /// Colors the column's cells from the whole row item; a null function removes the selector.
        /// </summary>
        public void SetColumnBackColorByRow(string mappingName, Func<object, Color> colorOfRow)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            column.CellStyleSelector = colorOfRow == null ? null : new RowBackColorSelector(this, colorOfRow);
        }

        /// <summary>
        /// Same as by-row back colors but only the text color changes. A column holds one cell
        /// style selector, so the latest of these color methods replaces any earlier one.
        /// </summary>
        public void SetColumnForeColorByRow(string mappingName, Func<object, Color> colorOfRow)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            column.CellStyleSelector = colorOfRow == null ? null : new RowBackColorSelector(this, colorOfRow, foreground: true);
        }

        /// <summary>
        /// Pairs of mapping name and header text for the visible columns, in column order.
        /// </summary>
        public IList<KeyValuePair<string, string>> GetVisibleColumns()
        {
            return _grid.Columns
                    .Where(c => !c.IsHidden)
                    .Select(c => new KeyValuePair<string, string>(c.MappingName, c.HeaderText))
                    .ToList();
        }

        /// <summary>Renders the underlying value with the given format (.NET format string)</summary>
        public void SetColumnFormat(string mappingName, string format)
        {
            // The format is stored before the column is looked up, so it also applies when the
            // column is generated later by Grid_AutoGeneratingColumn.
            if (string.IsNullOrEmpty(format))
            {
                _columnFormats.Remove(mappingName);
            }
            else
            {
                _columnFormats[mappingName] = format;
            }
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            // With an empty format CreateFormattedColumn returns the column itself, which is then
            // put back at its own index.
            var formatted = CreateFormattedColumn(column, format);
            _grid.Columns[_grid.Columns.IndexOf(column)] = formatted;
        }

        /// <summary>
        /// Replaces the column with a text column showing the value with the requested format
        /// (sorting and filtering keep using the underlying value)
        /// </summary>
        private GridColumn CreateFormattedColumn(GridColumn column, string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                return column;
            }
            // Numeric, currency and percent columns become right-aligned text columns; every other
            // column keeps its own alignment.
            var rightAligned = column is GridNumericColumn || column is GridCurrencyColumn || column is GridPercentColumn;
            var text = new GridTextColumn
            {
                MappingName = column.MappingName,
                HeaderText = column.HeaderText,
                IsHidden = column.IsHidden,
                Width = column.Width,
                TextAlignment = rightAligned ? TextAlignment.Right : column.TextAlignment,
                DisplayBinding = new Binding(BindingPath(column.MappingName)) { StringFormat = "{0:" + format + "}", ConverterCulture = CultureInfo.CurrentCulture }
            };
            // Only locally set values of these three flags are copied, so a flag left at its
            // default keeps following the grid-wide setting.
            foreach (var property in new[] { GridColumn.AllowFilteringProperty, GridColumnBase.AllowSortingProperty, GridColumn.AllowGroupingProperty })
            {
                var value = column.ReadLocalValue(property);
                if (value != DependencyProperty.UnsetValue)
                {
                    text.SetValue(property, value);
                }
            }
            return text;
        }

        private string BindingPath(string mappingName)
        {
            // Table rows are DataRowViews whose columns are reached through indexer syntax, so
            // Amount becomes [Amount]; other items bind to the property name directly.
            return _grid.ItemsSource is DataTable || _grid.ItemsSource is DataView ? "[" + mappingName + "]" : mappingName;
        }

        private void ApplyColumnDefaults(GridColumn column)
        {
            // Header tooltips exist only while HeaderTooltipMessage holds text.
            column.ShowHeaderToolTip = !string.IsNullOrEmpty(_headerTooltipMessage);
        }

        public void SortBy(string mappingName, ListSortDirection direction = ListSortDirection.Ascending, bool addToSort = false)
        {
            // A using on a null view is allowed and just skips the deferral; with a view, all
            // changes below cause a single refresh when the block ends.
            using (_grid.View?.DeferRefresh())
            {
                var descriptions = _grid.SortColumnDescriptions;
                // Example: with sort A, B, calling SortBy("B", Descending, addToSort: true) gives
                // A, B descending; without addToSort it gives B descending alone.
                if (!addToSort)
                {
                    descriptions.Clear();
                }
                // An existing entry is removed and added again, so the column moves to the end of
                // the sort priority.
                var existing = descriptions.FirstOrDefault(s => s.ColumnName == mappingName);
                if (existing != null)
                {
                    descriptions.Remove(existing);
                }
                descriptions.Add(new SortColumnDescription { ColumnName = mappingName, SortDirection = direction });
            }
            AfterSortChange?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSorting()
        {
            _grid.SortColumnDescriptions.Clear();
            AfterSortChange?.Invoke(this, EventArgs.Empty);
        }

        public void AddColumnFilter(string mappingName, FilterType filterType, object value)
        {
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            // The predicate is added to any already on the column and combined with And; string
            // values are compared as text, any other value as its typed value.
            column.FilterPredicates.Add(new FilterPredicate
            {
                FilterType = filterType,
                FilterValue = value,
                FilterBehavior = value is string ? FilterBehavior.StringTyped : FilterBehavior.StronglyTyped,
                PredicateType = Syncfusion.Data.PredicateType.And
            });
            AfterRowFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearFilters()
        {
            _grid.ClearFilters();
            AfterRowFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Filters visible rows by the text in any visible column.
        /// A null or empty text clears the filter again
        /// </summary>
        public void SetQuickFilter(string text)
        {
            // Whitespace-only text counts as empty; "  abc " is stored as "abc".
            _quickFilter = string.IsNullOrWhiteSpace(text) ? null : text.Trim();
            var view = _grid.View;
            if (view == null)
            {
                return;
            }
            // Views over data tables are filtered with a row filter expression, any other view
            // with a predicate per record; null removes the filter in both cases.
            if (view is DataTableCollectionView table)
            {
                table.RowFilter = _quickFilter == null ? null : QuickRowFilter(table);
            }
            else
            {
                view.Filter = _quickFilter == null ? null : (Predicate<object>)QuickFilterMatches;
            }
            // The view applies the new filter before listeners are told about the change.
            view.RefreshFilter(false);
            AfterRowFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        // data table views are filtered with a row filter expression, the text escaped for LIKE
        private string QuickRowFilter(DataTableCollectionView view)
        {
            // The table is taken from the view's source first and then from the grid's
            // ItemsSource; it is only used to skip grid columns that the table does not have.
            var table = (view.SourceCollection as DataView)?.Table ?? view.SourceCollection as DataTable ?? (_grid.ItemsSource as DataView)?.Table ?? _grid.ItemsSource as DataTable;
            var text = new StringBuilder();
            // Example: the text 50%'s becomes 50[%]''s, so the percent sign is matched literally
            // and the quote does not end the string literal.
            foreach (var c in _quickFilter)
            {
                if (c == '%' || c == '*' || c == '[' || c == ']')
                {
                    text.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    text.Append("''");
                }
                else
                {
                    text.Append(c);
                }
            }
            // One LIKE test per visible column that the table has, or per visible column when no
            // table is found; a backslash or closing bracket in a column name is escaped inside
            // the brackets. Each value is converted to text first, so numbers and dates are
            // matched by their text form.
            var checks = _grid.Columns
                    .Where(c => !c.IsHidden && (table?.Columns.Contains(c.MappingName) ?? true))
                    .Select(c => $"Convert([{c.MappingName.Replace(@"\", @"\\").Replace("]", @"\]")}], 'System.String') LIKE '%{text}%'")
                    .ToList();
            // No usable columns gives 1 = 0, which hides every row; otherwise the tests are joined
            // with OR, e.g. (Convert([Name], 'System.String') LIKE '%abc%' OR Convert([City],
            // 'System.String') LIKE '%abc%').
            return checks.Count == 0 ? "1 = 0" : "(" + string.Join(" OR ", checks) + ")";
        }

        private bool QuickFilterMatches(object row)
        {
            // A row matches when the formatted text of any visible column, as GetCellText builds
            // it, contains the filter text, ignoring case.
            return _grid.Columns.Any(c => !c.IsHidden && GetCellText(row, c.MappingName).IndexOf(_quickFilter, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public void GroupBy(string mappingName)
        {
            // A column that is already grouped is not added twice; a new one is appended after the
            // existing grouping levels.
            if (_grid.GroupColumnDescriptions.All(g => g.ColumnName != mappingName))
            {
                _grid.GroupColumnDescriptions.Add(new GroupColumnDescription { ColumnName = mappingName });
            }
        }

        public void ClearGrouping()
        {
            _grid.GroupColumnDescriptions.Clear();
        }

        public void ExpandAllGroups()
        {
            _grid.ExpandAllGroup();
        }

        public void CollapseAllGroups()
        {
            _grid.CollapseAllGroup();
        }

        /// <summary>
        /// Shift-click behavior. With A ascending, B descending and tri-state on, toggling B gives
        /// A ascending alone; with tri-state off, B turns ascending. Toggling A gives A descending;
        /// toggling C appends C ascending.
        /// </summary>
        private void ToggleSort(string mappingName)
        {
            using (_grid.View?.DeferRefresh())
            {
                var descriptions = _grid.SortColumnDescriptions;
                var existing = descriptions.FirstOrDefault(s => s.ColumnName == mappingName);
                if (existing == null)
                {
                    descriptions.Add(new SortColumnDescription { ColumnName = mappingName, SortDirection = ListSortDirection.Ascending });
                }
                else
                {
                    // The replacement is inserted at the old index, so the column keeps its place
                    // in the sort priority.
                    var index = descriptions.IndexOf(existing);
                    descriptions.RemoveAt(index);
                    if (existing.SortDirection == ListSortDirection.Ascending)
                    {
                        // asc -> desc
                        descriptions.Insert(index, new SortColumnDescription { ColumnName = mappingName, SortDirection = ListSortDirection.Descending });
                    }
                    else if (!_grid.AllowTriStateSorting)
                    {
                        descriptions.Insert(index, new SortColumnDescription { ColumnName = mappingName, SortDirection = ListSortDirection.Ascending });
                    }
                    // desc -> unsorted when tri-state sorting is on
                }
            }
            AfterSortChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows a total/count of the column; with <paramref name="showInGroups"/> also in every group of the column</summary>
        public void AddSummary(string mappingName, SfGridSummaryKind kind, string format = "N2", bool showInGroups = true)
        {
            // Only the first table summary row is used, created at the bottom on first use;
            // ShowSummaryInRow false places each summary under its own column instead of one text
            // across the row.
            if (_grid.TableSummaryRows.Count == 0)
            {
                _grid.TableSummaryRows.Add(new GridTableSummaryRow
                {
                    ShowSummaryInRow = false,
                    Position = TableSummaryRowPosition.Bottom
                });
            }
            _grid.TableSummaryRows[0].SummaryColumns.Add(CreateSummaryColumn(mappingName, kind, format));
            // With showInGroups false the value shows only in the table summary; group summaries
            // from earlier calls stay.
            if (!showInGroups)
            {
                return;
            }
            // Groups use the same pattern: one group summary row created on demand, holding its
            // own summary column object.
            if (_grid.GroupSummaryRows.Count == 0)
            {
                _grid.GroupSummaryRows.Add(new GridSummaryRow { ShowSummaryInRow = false });
            }
            _grid.GroupSummaryRows[0].SummaryColumns.Add(CreateSummaryColumn(mappingName, kind, format));
        }

        /// <summary>
        /// Shows a value computed over the rows, in the table summary row at the bottom
        /// as well as in the group summary rows
        /// </summary>
        public void AddCustomSummary(string mappingName, Func<IEnumerable<object>, object> compute, string format = null)
        {
            // Like AddSummary but always shown in groups as well; each summary row gets its own
            // DelegateAggregate built from the same compute function.
            if (_grid.TableSummaryRows.Count == 0)
            {
                _grid.TableSummaryRows.Add(new GridTableSummaryRow
                {
                    ShowSummaryInRow = false,
                    Position = TableSummaryRowPosition.Bottom
                });
            }
            _grid.TableSummaryRows[0].SummaryColumns.Add(CreateCustomSummaryColumn(mappingName, compute, format));
            if (_grid.GroupSummaryRows.Count == 0)
            {
                _grid.GroupSummaryRows.Add(new GridSummaryRow { ShowSummaryInRow = false });
            }
            _grid.GroupSummaryRows[0].SummaryColumns.Add(CreateCustomSummaryColumn(mappingName, compute, format));
        }

        /// <summary>
        /// The placeholder Value refers to the Value property of DelegateAggregate: format N0 gives
        /// {Value:N0}, no format gives {Value}. The _Custom suffix names the summary column.
        /// </summary>
        private static GridSummaryColumn CreateCustomSummaryColumn(string mappingName, Func<IEnumerable<object>, object> compute, string format)
        {
            return new GridSummaryColumn
            {
                Name = mappingName + "_Custom",
                MappingName = mappingName,
                SummaryType = Syncfusion.Data.SummaryType.CustomAggregate,
                CustomAggregate = new DelegateAggregate(compute),
                Format = string.IsNullOrEmpty(format) ? "{Value}" : "{Value:" + format + "}"
            };
        }

        public void ClearSummaries()
        {
            _grid.TableSummaryRows.Clear();
            _grid.GroupSummaryRows.Clear();
        }

        /// <summary>
        /// The kind's name serves both as the aggregate placeholder and as the suffix of the column
        /// name. Count uses a count aggregate and ignores the format ({Count}); every other kind
        /// uses the double aggregate with the given format.
        /// </summary>
        private static GridSummaryColumn CreateSummaryColumn(string mappingName, SfGridSummaryKind kind, string format)
        {
            var function = kind.ToString();
            return new GridSummaryColumn
            {
                Name = mappingName + "_" + function,
                MappingName = mappingName,
                SummaryType = kind == SfGridSummaryKind.Count ? Syncfusion.Data.SummaryType.CountAggregate : Syncfusion.Data.SummaryType.DoubleAggregate,
                Format = kind == SfGridSummaryKind.Count || string.IsNullOrEmpty(format) ? "{" + function + "}" : "{" + function + ":" + format + "}"
            };
        }

        public void SelectAll()
        {
            _grid.SelectAll();
            AfterSelectChange?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSelection()
        {
            _grid.ClearSelections();
            AfterSelectChange?.Invoke(this, EventArgs.Empty);
        }

        public void ScrollToRow(object row)
        {
            // Nothing happens without a row or a view.
            if (row == null || _grid.View == null)
            {
                return;
            }
            var index = _grid.ResolveToRowIndex(row);
            // Rows the grid cannot resolve to an index are ignored; otherwise the row is scrolled
            // into view at its first column.
            if (index < 0)
            {
                return;
            }
            _grid.ScrollInView(new Syncfusion.UI.Xaml.ScrollAxis.RowColumnIndex(index, _grid.ResolveToStartColumnIndex()));
        }

        public void BeginUpdate()
        {
            // Only one deferral is held: a second BeginUpdate before EndUpdate is ignored, and one
            // EndUpdate ends it. Without a view nothing is deferred.
            if (_deferRefresh == null && _grid.View != null)
            {
                _deferRefresh = _grid.View.DeferRefresh();
            }
        }

        public void EndUpdate()
        {
            // The field is cleared before disposing, so code run during the refresh that calls
            // EndUpdate again finds nothing to dispose.
            var deferRefresh = _deferRefresh;
            _deferRefresh = null;
            deferRefresh?.Dispose();
        }

        public void RefreshView()
        {
            _grid.View?.Refresh();
        }

        /// <summary>Rebuilds row colors after validations changed</summary>
        public void RefreshRowAppearance()
        {
            // Assigning the same selector again would not count as a change, so it is cleared
            // first and the grid then asks the selector again; styles already in _rowStyles are
            // reused.
            _grid.RowStyleSelector = null;
            _grid.RowStyleSelector = _rowStyleSelector;
        }

        #endregion

        #region Layout

        /// <summary>Columns (width, position, order, visibility, grouping), filters, sorting and summaries as a string</summary>
        public string SaveLayout()
        {
            using (var stream = new MemoryStream())
            {
                // The grid's serializer writes to memory with default options; the bytes become
                // UTF-8 text, which LoadLayout reads back the same way.
                _grid.Serialize(stream, new SerializationOptions());
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public void LoadLayout(string layout)
        {
            // A null or empty layout leaves the grid as it is.
            if (string.IsNullOrEmpty(layout))
            {
                return;
            }
            try
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(layout)))
                {
                    _grid.Deserialize(stream, new DeserializationOptions());
                }
            }
            catch (Exception e)
            {
                // A layout that cannot be read is logged and not thrown.
                Log.Warning(e, "Layout of grid {Name} could not be restored", Name);
            }
        }

        #endregion

        #region Font / zoom

        protected override void OnFontChanged(EventArgs e)
        {
            // Every Font change, including the Ctrl+wheel zoom, resizes the grid's text and rows.
            base.OnFontChanged(e);
            ApplyFont();
        }

        private void ApplyFont()
        {
            // _grid is still null when InitializeComponent sets Font during construction.
            if (_grid == null)
            {
                return;
            }

            // Example: 9 pt becomes 12 units, giving rows of 24 and a header of 28 (ceiling of
            // 27.6); 12 pt becomes 16 units, rows of 32 and a header of 37. The minimums 24 and 28
            // hold for small fonts.
            var fontSize = Font.SizeInPoints * 96d / 72d;  // points -> device independent units
            _grid.FontSize = fontSize;
            _grid.RowHeight = Math.Max(24, Math.Ceiling(fontSize * 2));
            _grid.HeaderRowHeight = Math.Max(28, Math.Ceiling(fontSize * 2.3));
        }

        // Ctrl + wheel changes the font size of the grid
        private void Grid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Without Ctrl the wheel scrolls as usual; with Ctrl the event is handled so the grid
            // does not scroll.
            if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == 0)
            {
                return;
            }
            e.Handled = true;

            // Delta is an integer, so one notch of 120 changes the size by exactly 1 pt and
            // smaller deltas by 0; at 9 pt a notch down gives 8, which is raised to 8.25. Setting
            // Font goes through OnFontChanged.
            var pointSize = Math.Max(Font.SizeInPoints + e.Delta / 100, MinFontSize);
            Font = new System.Drawing.Font(Font.FontFamily, pointSize);
        }

        #endregion

        #region Grid events

        /// <summary>
        /// Each subscription here has a matching removal in DetachGrid; a new handler needs both.
        /// </summary>
        private void AttachGrid()
        {
            _grid.AutoGeneratingColumn += Grid_AutoGeneratingColumn;
            _grid.ItemsSourceChanged += Grid_ItemsSourceChanged;
            _grid.Columns.CollectionChanged += Columns_CollectionChanged;
            _grid.SortColumnsChanging += Grid_SortColumnsChanging;
            _grid.SortColumnsChanged += Grid_SortColumnsChanged;
            _grid.FilterChanged += Grid_FilterChanged;
            _grid.GroupColumnDescriptions.CollectionChanged += GroupColumnDescriptions_CollectionChanged;
            _grid.SelectionChanged += Grid_SelectionChanged;
            _grid.CellDoubleTapped += Grid_CellDoubleTapped;
            _grid.CellTapped += Grid_CellTapped;
            _grid.CellToolTipOpening += Grid_CellToolTipOpening;
            _grid.PreviewMouseLeftButtonDown += Grid_PreviewMouseLeftButtonDown;
            _grid.PreviewMouseMove += Grid_PreviewMouseMove;
            _grid.PreviewMouseLeftButtonUp += Grid_PreviewMouseLeftButtonUp;
            _grid.QueryColumnDragging += Grid_QueryColumnDragging;
            _grid.CurrentCellRequestNavigate += Grid_CurrentCellRequestNavigate;
            _grid.ResizingColumns += Grid_ResizingColumns;
            _grid.PreviewMouseWheel += Grid_PreviewMouseWheel;
            _currentItemDescriptor.AddValueChanged(_grid, Grid_CurrentItemChanged);
        }

        private void DetachGrid()
        {
            if (_detached)
            {
                return;
            }
            _detached = true;

            // A pending deferral is ended before the handlers are removed and the source is
            // released.
            EndUpdate();
            _grid.AutoGeneratingColumn -= Grid_AutoGeneratingColumn;
            _grid.ItemsSourceChanged -= Grid_ItemsSourceChanged;
            _grid.Columns.CollectionChanged -= Columns_CollectionChanged;
            _grid.SortColumnsChanging -= Grid_SortColumnsChanging;
            _grid.SortColumnsChanged -= Grid_SortColumnsChanged;
            _grid.FilterChanged -= Grid_FilterChanged;
            _grid.GroupColumnDescriptions.CollectionChanged -= GroupColumnDescriptions_CollectionChanged;
            _grid.SelectionChanged -= Grid_SelectionChanged;
            _grid.CellDoubleTapped -= Grid_CellDoubleTapped;
            _grid.CellTapped -= Grid_CellTapped;
            _grid.CellToolTipOpening -= Grid_CellToolTipOpening;
            _grid.PreviewMouseLeftButtonDown -= Grid_PreviewMouseLeftButtonDown;
            _grid.PreviewMouseMove -= Grid_PreviewMouseMove;
            _grid.PreviewMouseLeftButtonUp -= Grid_PreviewMouseLeftButtonUp;
            _grid.QueryColumnDragging -= Grid_QueryColumnDragging;
            _grid.CurrentCellRequestNavigate -= Grid_CurrentCellRequestNavigate;
            _grid.ResizingColumns -= Grid_ResizingColumns;
            _grid.PreviewMouseWheel -= Grid_PreviewMouseWheel;
            _currentItemDescriptor.RemoveValueChanged(_grid, Grid_CurrentItemChanged);
            // Clearing ItemsSource drops the grid's reference to the bound data; the handlers are
            // already gone, so no layout event follows.
            _grid.ItemsSource = null;
        }

        private void Grid_AutoGeneratingColumn(object sender, AutoGeneratingColumnArgs e)
        {
            if (!(_grid.ItemsSource is DataTable) && !(_grid.ItemsSource is DataView))
            {
                // other sources may carry display names for their properties
                var property = System.Windows.Forms.ListBindingHelper.GetListItemProperties(_grid.ItemsSource)
                        .Find(e.Column.MappingName, false);
                if (property != null && property.DisplayName != property.Name)
                {
                    e.Column.HeaderText = property.DisplayName;
                }
            }

            // A format registered earlier through SetColumnFormat replaces the generated column
            // here.
            if (_columnFormats.TryGetValue(e.Column.MappingName, out var format))
            {
                e.Column = CreateFormattedColumn(e.Column, format);
            }
            // Raised last, so handlers see the final column, formatted or not, and may replace it
            // through the args.
            InitializeColumn?.Invoke(this, e);
        }

        private void Grid_ItemsSourceChanged(object sender, GridItemsSourceChangedEventArgs e)
        {
            // Runs on every ItemsSource change, after Bind has cleared generated columns.
            InitializeLayout?.Invoke(this, EventArgs.Empty);
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added and replacing columns get the defaults; a removal carries no new items and is
            // skipped.
            if (e.NewItems == null)
            {
                return;
            }
            foreach (var column in e.NewItems.Cast<GridColumn>())
            {
                ApplyColumnDefaults(column);
            }
        }

        // a left button press on a cell may start a drag of the selection,
        // a press on a column header is remembered for sorting
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on a header is remembered for Grid_SortColumnsChanging and never starts a
            // drag; a drag start is only recorded when a SelectionDrag handler exists and the
            // press is inside a data cell.
            var source = e.OriginalSource as DependencyObject;
            _pressedHeaderColumn = FindAncestor<GridHeaderCellControl>(source)?.Column?.MappingName;
            _dragStart = SelectionDrag == null || _pressedHeaderColumn != null || FindAncestor<GridCell>(source) == null
                    ? null
                    : e.GetPosition(_grid);
        }

        private void Grid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button cancels any pending drag.
            _dragStart = null;
        }

        private void Grid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == null)
            {
                return;
            }
            // The button may have been released without a button-up reaching the grid; the pending
            // drag is dropped then.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _dragStart = null;
                return;
            }
            var delta = e.GetPosition(_grid) - _dragStart.Value;
            // Movement below the system drag distance on both axes still counts as a click.
            if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            // Past the threshold the start is consumed, so SelectionDrag is raised at most once
            // per press, and not at all while nothing is selected.
            _dragStart = null;
            if (_grid.SelectedItems.Count == 0)
            {
                return;
            }
            // Mouse capture is released and the move is marked handled before SelectionDrag is
            // raised, so the grid does not process this move itself.
            Mouse.Capture(null);
            e.Handled = true;
            SelectionDrag?.Invoke(this, new CancelEventArgs());
        }

        private void Grid_CurrentCellRequestNavigate(object sender, CurrentCellRequestNavigateEventArgs e)
        {
            // Marked handled so the grid never navigates by itself. Only an absolute http or https
            // address is opened, and a failure to start the shell only gets logged.
            e.Handled = true;
            if (!Uri.TryCreate(e.NavigateText, UriKind.Absolute, out Uri uri) || uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return;
            }
            try
            {
                // UseShellExecute hands the absolute address to the shell's default handler.
                System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = uri.AbsoluteUri, UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Link {Link} could not be opened", e.NavigateText);
            }
        }

        // the dragged column is only moved once the drag ends, so notify when the operation is over
        private void Grid_QueryColumnDragging(object sender, QueryColumnDraggingEventArgs e)
        {
            // Only the drop ends a column drag; earlier stages of the drag return here.
            if (e.Reason != QueryColumnDraggingReason.Dropped)
            {
                return;
            }
            _grid.Dispatcher.BeginInvoke(new Action(() => AfterColPosChanged?.Invoke(this, EventArgs.Empty)));
        }

        private void Grid_ResizingColumns(object sender, ResizingColumnsEventArgs e)
        {
            // Only resizes with the DoubleClick reason notify listeners, posted like a column
            // drop.
            if (e.Reason != ColumnResizingReason.DoubleClick)
            {
                return;
            }
            _grid.Dispatcher.BeginInvoke(new Action(() => AfterColPosChanged?.Invoke(this, EventArgs.Empty)));
        }

        private void Grid_SortColumnsChanging(object sender, GridSortColumnsChangingEventArgs e)
        {
            // The pressed header is taken and cleared at once, so a later sort change not started
            // by a header press is never taken for a shift-click.
            var column = _pressedHeaderColumn;
            _pressedHeaderColumn = null;
            var modifiers = Keyboard.Modifiers;
            // a shift click (without ctrl) on a header toggles that column within the existing sort
            if (column == null || (modifiers & System.Windows.Input.ModifierKeys.Shift) == 0 || (modifiers & System.Windows.Input.ModifierKeys.Control) != 0)
            {
                return;
            }
            // The grid's own change is cancelled and ToggleSort is queued on the dispatcher, so it
            // runs after this event has finished. Plain and Ctrl+Shift clicks keep the grid's own
            // handling.
            e.Cancel = true;
            _grid.Dispatcher.BeginInvoke(new Action(() => ToggleSort(column)));
        }

        private void Grid_SortColumnsChanged(object sender, GridSortColumnsChangedEventArgs e)
        {
            AfterSortChange?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_FilterChanged(object sender, GridFilterEventArgs e)
        {
            AfterRowFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        private void GroupColumnDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AfterGroupByChange?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            AfterSelectChange?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_CurrentItemChanged(object sender, EventArgs e)
        {
            // Equals suppresses repeated notifications for the same item, e.g. when ActiveRow sets
            // a row that is already current.
            if (Equals(_activeRow, _grid.CurrentItem))
            {
                return;
            }
            _activeRow = _grid.CurrentItem;
            AfterRowActivate?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_CellDoubleTapped(object sender, GridCellDoubleTappedEventArgs e)
        {
            // double clicking a group header only expands/collapses it
            if (e.ChangedButton != MouseButton.Left || e.Record == null || e.Record is Group)
            {
                return;
            }
            // The measure is ended in finally, so it is closed even when a DoubleClickRow handler
            // throws; it is named from the form name and this control's name.
            var measureId = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.DoubleClick, FindForm()?.Name + "." + Name);
            try
            {
                DoubleClickRow?.Invoke(this, new SfGridRowEventArgs(e.Record, e.Column?.MappingName));
            }
            finally
            {
                PerfMonAuditor.EndMeasure(measureId);
            }
        }

        private void Grid_CellTapped(object sender, GridCellTappedEventArgs e)
        {
            // As with double clicks, only left-button clicks on data records reach CellClick;
            // group headers are skipped.
            if (e.ChangedButton != MouseButton.Left || e.Record == null || e.Record is Group)
            {
                return;
            }
            CellClick?.Invoke(this, new SfGridRowEventArgs(e.Record, e.Column?.MappingName));
        }

        private void Grid_CellToolTipOpening(object sender, GridCellToolTipOpeningEventArgs e)
        {
            // Visibility is set on every opening, both when hiding and when showing, following the
            // session setting.
            if (!ShowTooltips)
            {
                e.ToolTip.Visibility = Visibility.Collapsed;
                return;
            }
            e.ToolTip.Visibility = Visibility.Visible;
            // Only the header row gets the custom message; data cells keep the grid's own tooltip
            // content.
            if (e.RowColumnIndex.RowIndex == _grid.GetHeaderIndex() && !string.IsNullOrEmpty(_headerTooltipMessage))
            {
                e.ToolTip.Content = _headerTooltipMessage;
            }
        }

        private static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            // Visual and Visual3D nodes go to their visual parent; other nodes, such as a Run
            // inside a TextBlock, have none and use the logical parent. Returns null when no T is
            // found up to the root.
            while (element != null && !(element is T))
            {
                element = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTree.GetParent(element) : LogicalTree.GetParent(element);
            }
            return element as T;
        }

        private SfGridInitializeRowEventArgs GetRowAppearance(object data)
        {
            // InitializeRow is raised once per call with fresh args; no handler, no data, a group
            // row or args left untouched all give null, so such rows keep the default style.
            if (InitializeRow == null || data == null || data is Group)
            {
                return null;
            }
            var args = new SfGridInitializeRowEventArgs(data);
            InitializeRow(this, args);
            return args.BackColor.IsEmpty && args.ForeColor.IsEmpty && !args.Bold ? null : args;
        }

        private Style GetRowStyle(object item)
        {
            // The selector receives the row's container data, whose RowData is what InitializeRow
            // handlers see; items of other types get no style.
            if (!(item is DataRowBase row))
            {
                return null;
            }
            var args = GetRowAppearance(row.RowData);
            if (args == null)
            {
                return null;
            }
            // Example: two rows returning a yellow back color, no fore color and no bold share one
            // key and one Style; a row returning only bold gets a second Style.
            var key = (args.BackColor, args.ForeColor, args.Bold);
            if (!_rowStyles.TryGetValue(key, out var style))
            {
                style = CreateRowStyle(args);
                _rowStyles[key] = style;
            }
            return style;
        }

        private Style CreateRowStyle(SfGridInitializeRowEventArgs args)
        {
            // Based on the grid's RowStyle so theme setters remain, and sealed so one instance can
            // serve many rows.
            var style = new Style(typeof(VirtualizingCellsControl), _grid.RowStyle);
            if (!args.BackColor.IsEmpty)
            {
                style.Setters.Add(new Setter(Control.BackgroundProperty, ToBrush(args.BackColor)));
            }
            // With only a back color the text color becomes its contrast color; with neither color
            // no foreground setter is added.
            var fore = !args.ForeColor.IsEmpty ? args.ForeColor : !args.BackColor.IsEmpty ? ContrastColor(args.BackColor) : Color.Empty;
            if (!fore.IsEmpty)
            {
                style.Setters.Add(new Setter(Control.ForegroundProperty, ToBrush(fore)));
            }
            if (args.Bold)
            {
                style.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
            }
            style.Seal();
            return style;
        }

        private Style CreateCellForeStyle(Color foreColor)
        {
            // Based on the grid's cell style; only the text color changes.
            var style = new Style(typeof(GridCell), _grid.CellStyle);
            style.Setters.Add(new Setter(Control.ForegroundProperty, ToBrush(foreColor)));
            style.Seal();
            return style;
        }

        private Style CreateCellStyle(Color backColor)
        {
            // Background plus a contrasting text color computed by ContrastColor.
            var style = new Style(typeof(GridCell), _grid.CellStyle);
            style.Setters.Add(new Setter(Control.BackgroundProperty, ToBrush(backColor)));
            style.Setters.Add(new Setter(Control.ForegroundProperty, ToBrush(ContrastColor(backColor))));
            style.Seal();
            return style;
        }

        /// <summary>
        /// Forwards to the owner, so row styling follows InitializeRow handlers and the shared
        /// _rowStyles cache.
        /// </summary>
        private class RowAppearanceSelector : StyleSelector
        {
            private readonly SfMultiSortGrid _owner;

            public RowAppearanceSelector(SfMultiSortGrid owner)
            {
                _owner = owner;
            }

            public override Style SelectStyle(object item, DependencyObject container)
            {
                return _owner.GetRowStyle(item);
            }
        }

        /// <summary>
        /// Styles are cached per color inside this selector, so each color yields one Style per
        /// column.
        /// </summary>
        private class ValueBackColorSelector : StyleSelector
        {
            private readonly SfMultiSortGrid _owner;
            private readonly string _mappingName;
            private readonly Func<object, Color> _colorOfValue;
            private readonly Dictionary<Color, Style> _styles = new Dictionary<Color, Style>();

            public ValueBackColorSelector(SfMultiSortGrid owner, string mappingName, Func<object, Color> colorOfValue)
            {
                _owner = owner;
                _mappingName = mappingName;
                _colorOfValue = colorOfValue;
            }

            public override Style SelectStyle(object item, DependencyObject container)
            {
                // The value is read through GetCellValue, so for a table row a missing column
                // passes null to the color function.
                var color = _colorOfValue(_owner.GetCellValue(item, _mappingName));
                if (color.IsEmpty)
                {
                    return null;
                }
                if (!_styles.TryGetValue(color, out var style))
                {
                    style = _owner.CreateCellStyle(color);
                    _styles[color] = style;
                }
                return style;
            }
        }

        private class ColumnBackColorSelector : StyleSelector
        {
            private readonly SfMultiSortGrid _owner;
            private readonly Style _style;

            public ColumnBackColorSelector(SfMultiSortGrid owner, Style style)
            {
                _owner = owner;
                _style = style;
            }

            /// <summary>
            /// GetRowAppearance raises InitializeRow again for each cell this selector styles.
            /// </summary>
            public override Style SelectStyle(object item, DependencyObject container)
            {
                // a row background overrides the cell color
                return _owner.GetRowAppearance(item)?.BackColor.IsEmpty == false ? null : _style;
            }
        }

        /// <summary>
        /// One class serves both back colors (CreateCellStyle) and text colors
        /// (CreateCellForeStyle), chosen by the foreground flag, with styles cached per color.
        /// </summary>
        private class RowBackColorSelector : StyleSelector
        {
            private readonly SfMultiSortGrid _owner;
            private readonly Func<object, Color> _colorOfRow;
            private readonly bool _foreground;
            private readonly Dictionary<Color, Style> _styles = new Dictionary<Color, Style>();

            public RowBackColorSelector(SfMultiSortGrid owner, Func<object, Color> colorOfRow, bool foreground = false)
            {
                _owner = owner;
                _colorOfRow = colorOfRow;
                _foreground = foreground;
            }

            public override Style SelectStyle(object item, DependencyObject container)
            {
                // Null items get no color, and the function is not called for them.
                var color = item == null ? Color.Empty : _colorOfRow(item);
                if (color.IsEmpty)
                {
                    return null;
                }
                if (!_styles.TryGetValue(color, out var style))
                {
                    style = _foreground ? _owner.CreateCellForeStyle(color) : _owner.CreateCellStyle(color);
                    _styles[color] = style;
                }
                return style;
            }
        }

        /// <summary>
        /// Adapts a function over records to the grid's custom aggregate interface: the grid calls
        /// the returned action with the records to summarize, and the result is stored in Value,
        /// which the {Value} format displays. Property name and descriptor are ignored.
        /// </summary>
        private class DelegateAggregate : ISummaryAggregate
        {
            private readonly Func<IEnumerable<object>, object> _compute;

            public DelegateAggregate(Func<IEnumerable<object>, object> compute)
            {
                _compute = compute;
            }

            public object Value { get; private set; }

            public Action<IEnumerable, string, PropertyDescriptor> CalculateAggregateFunc()
            {
                return (items, propertyName, propertyDescriptor) => Value = _compute(items.Cast<object>());
            }
        }

        /// <summary>A part of a grid cell: plain text chunk or anchor</summary>
        private class SfGridLink
        {
            /// <summary>
            /// Null for a plain text chunk; set to the href value for an anchor.
            /// </summary>
            public string Ref { get; init; }
            public string Text { get; init; }
        }

        /// <summary>Splits grid cell content into anchors (href/text), or keeps it as one plain text chunk</summary>
        private class HtmlLinksConverter : IValueConverter
        {
            /// <summary>
            /// A single shared instance, used by every HTML link column.
            /// </summary>
            public static readonly HtmlLinksConverter Instance = new HtmlLinksConverter();

            /// <summary>
            /// Only double-quoted href attributes match; other attributes may follow, the link text
            /// may span lines and ends at the first closing anchor tag.
            /// </summary>
            private static readonly Regex Anchor = new Regex(@"<a\s+href\s*=\s*""(?<ref>[^""]*)""[^>]*>(?<text>.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Null, DBNull or empty values give no chunks, so the cell shows nothing.
                var text = value == null || value is DBNull ? null : System.Convert.ToString(value, culture);
                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }
                // Example: <a href="a">One</a>, <a href="b">Two &amp; more</a> yields the chunks
                // One and Two & more; text outside anchors is not shown once an anchor matches.
                var matches = Anchor.Matches(text).Cast<Match>()
                        .Select(m => new SfGridLink
                        {
                            Ref = m.Groups["ref"].Value,
                            Text = System.Net.WebUtility.HtmlDecode(m.Groups["text"].Value)
                        }).ToList();
                // A value without anchors becomes one chunk holding the whole text, not
                // HTML-decoded.
                return matches.Count > 0 ? matches : new List<SfGridLink> { new SfGridLink { Text = text } };
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // One-way converter; binding back is not supported.
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Colors

        /// <summary>
        /// Dark or white text color depending on the brightness of the background
        /// </summary>
        private static Color ContrastColor(Color backColor)
        {
            // Weighted brightness scaled to 0..1, alpha ignored; above 0.55 dark text is used.
            // Example: yellow (255, 255, 0) gives 0.886 and dark text; navy (0, 0, 128) gives
            // 0.057 and white text.
            return (0.299 * backColor.R + 0.587 * backColor.G + 0.114 * backColor.B) / 255 > 0.55
                    ? Color.FromArgb(15, 23, 42)
                    : Color.White;
        }

        /// <summary>Background color of a column header</summary>
        /// <param name="backColor2">another color forms a gradient with the first one from top to bottom</param>
        /// <param name="foreColor">empty color = the style's own foreground</param>
        public void SetColumnHeaderColors(string mappingName, Color backColor, Color backColor2, Color foreColor, bool bold = false)
        {
            // Unknown columns are left alone.
            var column = GetColumn(mappingName);
            if (column == null)
            {
                return;
            }
            Brush background;
            if (backColor2.IsEmpty)
            {
                background = ToBrush(backColor);
            }
            else
            {
                // ~3/8 of the upper part stays in the first color, the rest goes to the second one
                var gradient = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                gradient.GradientStops.Add(new GradientStop(ToBrush(backColor).Color, 0.37));
                gradient.GradientStops.Add(new GradientStop(ToBrush(backColor2).Color, 1));
                // Frozen so the brush can be shared by the sealed header style.
                gradient.Freeze();
                background = gradient;
            }
            // Based on the grid's header style. The weight is always set, so a call with bold
            // false also resets an earlier bold; each call replaces the column's header style.
            var style = new Style(typeof(GridHeaderCellControl), _grid.HeaderStyle);
            style.Setters.Add(new Setter(Control.BackgroundProperty, background));
            if (!foreColor.IsEmpty)
            {
                style.Setters.Add(new Setter(Control.ForegroundProperty, ToBrush(foreColor)));
            }
            style.Setters.Add(new Setter(Control.FontWeightProperty, bold ? FontWeights.Bold : FontWeights.Normal));
            style.Seal();
            column.HeaderStyle = style;
        }

        private static SolidColorBrush ToBrush(Color color)
        {
            // Alpha is kept. The brush is frozen, so it cannot change and can be shared by the
            // cached sealed styles.
            var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
            brush.Freeze();
            return brush;
        }

        #endregion

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Grid handlers are removed only on explicit disposal, not during finalization.
                DetachGrid();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Excel export

        public void ExportToExcel(string pivotTableTemplatePath = null)
        {
            // Exceptions from the export stay here: an oversized sheet shows a warning, anything
            // else goes to the session's error display.
            try
            {
                ExportToExcelCore(pivotTableTemplatePath);
            }
            catch (ExcelOutOfRangeException)
            {
                MessageDialog.Show(SharedStringsHelper.Text("msgExcelOutOfRange", "Exported grid doesn't fit into Excel sheet, please export less data."), SharedStringsHelper.Text("AppContainer_frmCaption", "Dalnetix"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        private void ExportToExcelCore(string pivotTableTemplatePath)
        {
            // Checks run in order: export allowed, no forbidden column, then a file name; a
            // failing check ends the export before any workbook is built.
            if (!AppSession.Instance.SystemInfo.Values.EnableExport)
            {
                MessageDialog.Show(SharedStringsHelper.Text("txtExportForbidden", "Data exporting is not allowed!"), "Problem", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // All columns, hidden ones included, are passed to the check.
            if (CommonGuiServices.ContainsForbiddenProfiles(_grid.Columns.Select(c => c.MappingName).ToList()))
            {
                return;
            }
            // Exported columns are the visible ones with a mapping name, in grid order; rows are
            // the displayed records, filtered and sorted, and flattened group by group while
            // grouped.
            var columns = _grid.Columns.Where(c => !c.IsHidden && !string.IsNullOrEmpty(c.MappingName)).ToList();
            var rows = DisplayedRecords().ToList();
            var fileName = CommonGuiServices.GetFilename("xlsx");
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            // Only take-first and take-last size restrictions are used, keyed by grid column key;
            // when a key has several of them, the last one wins.
            var restrictions = Locator.Get<ExportDataSettingsProvider>("ExportDataSettingsProvider").Settings.ExportGridRestrictions
                    .Where(r => r.RestrictionType == ExportGridRestrictionType.MaxSizeTakeFirst || r.RestrictionType == ExportGridRestrictionType.MaxSizeTakeLast)
                    .GroupBy(r => r.GridColumnKey)
                    .ToDictionary(g => g.Key, g => g.Last());
            // The date format comes from the application module setting; WriteCell falls back to a
            // default when it is empty.
            var dateFormat = AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().DatetFormatString;
            using (var engine = new ExcelEngine())
            {
                var workbook = engine.Excel.Workbooks.Create(1);
                workbook.Version = ExcelVersion.Xlsx;
                var sheet = workbook.Worksheets[0];
                sheet.Name = "Data";
                // One sheet row holds the header, so 100 records need 101 rows; too many rows or
                // columns throws, and ExportToExcel turns that into a warning.
                if (rows.Count + 1 > workbook.MaxRowCount || columns.Count > workbook.MaxColumnCount)
                {
                    throw new ExcelOutOfRangeException();
                }

                // The header goes to row 1 from column 1 (sheet indexes are 1-based); an empty
                // caption falls back to the mapping name.
                for (var i = 0; i < columns.Count; i++)
                {
                    var cell = sheet[1, i + 1];
                    cell.Text = string.IsNullOrEmpty(columns[i].HeaderText) ? columns[i].MappingName : columns[i].HeaderText;
                    cell.CellStyle.Font.Bold = true;
                }
                // Record r goes to sheet row r + 2, under the header; the restriction is applied
                // to the raw value before writing, and the column's stored format drives the Excel
                // number format.
                for (var r = 0; r < rows.Count; r++)
                {
                    for (var c = 0; c < columns.Count; c++)
                    {
                        var columnName = columns[c].MappingName;
                        var value = GetCellValue(rows[r], columnName);
                        if (restrictions.TryGetValue(columnName, out var restriction))
                        {
                            value = Restrict(value, restriction);
                        }
                        _columnFormats.TryGetValue(columnName, out var format);
                        WriteCell(sheet[r + 2, c + 1], value, format, dateFormat);
                    }
                }
                // With no columns there is no range to freeze or autofit; freezing at row 2,
                // column 1 keeps the header row in view while scrolling.
                if (columns.Count > 0)
                {
                    sheet[2, 1].FreezePanes();
                    sheet[1, 1, rows.Count + 1, columns.Count].AutofitColumns();
                }
                // The workbook is saved and closed inside the engine's using block; the steps
                // after it work on the saved file.
                CommonGuiServices.AddSeedToExportedFile(workbook);
                workbook.SaveAs(fileName);
                workbook.Close();
            }
            CommonGuiServices.SaveToHiddenFolder(fileName);
            // The pivot template merge is optional and works on the saved file before it is
            // opened.
            if (!string.IsNullOrEmpty(pivotTableTemplatePath))
            {
                CommonGuiServices.mergeExportedExcelFileWithPivotTableTemplateWithoutInterop(fileName, new ExcelExportOptions { UsePivotTableTemplate = true, PivotTableTemplateFilename = pivotTableTemplatePath, PivotTableTemplateDataSheet = ClientWinCFG.PivotTableTemplateDataSheet, PivotTableTemplatePivotTableSheet = ClientWinCFG.PivotTableTemplatePivotTableSheet });
            }
            CommonGuiServices.OpenFile(fileName);
        }

        private static object Restrict(object value, ExportGridRestriction restriction)
        {
            // text values only, the rest is left alone
            string text = value as string;
            // Example with a limit of 3: ABCDEFG becomes ABC for take-first and EFG for take-last;
            // AB is returned unchanged.
            int count = Convert.ToInt32(restriction.Value);
            return text == null || text.Length <= count
                    ? value
                    : restriction.RestrictionType == ExportGridRestrictionType.MaxSizeTakeFirst ? text.Substring(0, count) : text.Substring(text.Length - count, count);
        }

        private static void WriteCell(IRange cell, object value, string format, string dateFormat)
        {
            switch (value)
            {
                // Null and DBNull leave the cell empty.
                case null:
                case DBNull _:
                    return;
                case DateTime date:
                    if (date.Year < 1900)
                    {
                        return;  // empty DateTime, as far as data coming off the server is concerned
                    }
                    // Written as a date value with a number format rather than as text, so it
                    // stays a date in the sheet.
                    cell.DateTime = date;
                    // the application's date format, or a default one
                    cell.NumberFormat = !string.IsNullOrEmpty(dateFormat) ? dateFormat : "dd.mm.yyyy";
                    break;
                case bool flag:
                    // Written as a native boolean cell.
                    cell.Boolean = flag;
                    break;
                case byte _:
                case sbyte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case ulong _:
                case float _:
                case double _:
                case decimal _:
                    // Every numeric type is written as a double; the .NET column format is
                    // translated by ExcelNumberFormat, and without a translation the cell keeps
                    // the sheet's default number format.
                    cell.Number = Convert.ToDouble(value);
                    var number = ExcelNumberFormat(format);
                    if (number != null)
                    {
                        cell.NumberFormat = number;
                    }
                    break;
                default:
                    // strings keep as they are, even digits-only ones (e.g. string
                    // identifiers with leading zeros)
                    cell.Text = Convert.ToString(value);
                    break;
            }
        }

        private static string ExcelNumberFormat(string format)
        {
            // Translates a .NET standard format into an Excel number format: N2 gives #,##0.00, F0
            // gives 0, P1 gives 0.0%, C gives #,##0.00, and an empty format gives null.
            if (string.IsNullOrEmpty(format))
            {
                return null;
            }
            if (format == "C" || format == "c")
            {
                return "#,##0.00";
            }
            // Only two-character formats whose second character is a digit are translated; N10,
            // D2, C2 or custom formats such as #,##0.000 pass through as they are.
            if (format.Length == 2 && char.IsDigit(format[1]))
            {
                var decimals = format[1] - '0';
                // Zero decimals give an empty tail, so N0 becomes #,##0.
                var tail = decimals > 0 ? "." + new string('0', decimals) : string.Empty;
                switch (char.ToUpperInvariant(format[0]))
                {
                    case 'N':
                        return "#,##0" + tail;
                    case 'F':
                        return "0" + tail;
                    case 'P':
                        return "0" + tail + "%";
                }
            }
            return format;
        }

        #endregion
    }
}
