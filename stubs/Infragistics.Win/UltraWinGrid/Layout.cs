// Stand-in for the grid's layout objects (Infragistics.Win.UltraWinGrid: UltraGridLayout,
// UltraGridBand, UltraGridColumn, headers, overrides, summaries, filters): holders of the settings
// a screen makes; the layout builds the band's columns and rows from the bound list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinGrid
{
    public partial class UltraGridLayout
    {
        public bool AutoFitColumns { get; set; }
        /// <summary>Whether card-view bands print as cards (root band only) or as rows.</summary>
        public AllowCardPrinting AllowCardPrinting { get; set; }
        /// <summary>Image of a filter drop-down button whose column has an active filter.</summary>
        public System.Drawing.Image FilterDropDownButtonImageActive { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int InterBandSpacing { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public Scrollbars Scrollbars { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public bool UseFixedHeaders { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        private UltraGridOverride _override;
        private Appearance _appearance;

        public UltraGridLayout() : this(null) { }

        internal UltraGridLayout(object grid)
        {
            Grid = grid;
            Rows = new RowsCollection(null);
        }

        public object Grid { get; }
        public BandsCollection Bands => _bands ??= new BandsCollection(this);
        private BandsCollection _bands;
        /// <summary>Where the designer adds the bands it creates.</summary>
        public BandsCollection BandsSerializer => Bands;
        public AddNewBox AddNewBox { get; } = new AddNewBox();
        /// <summary>The grid's element; its point lookup answers the row and cell the grid shows there.</summary>
        public UIElement UIElement => _uiElement ??= new UIElement { Control = Grid as Control, HitTest = Grid is UltraGridBase grid ? grid.ElementAt : null };
        private UIElement _uiElement;
        public RowsCollection Rows { get; private set; }
        public UltraGridOverride Override => _override ??= new UltraGridOverride();
        public Appearance Appearance { get => _appearance ??= new Appearance(); set => _appearance = value; }
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public AutoFitStyle AutoFitStyle { get; set; }

        /// <summary>Fills band 0 from the list the data source resolves to: one column a property, one row an item.</summary>
        internal void Bind(object dataSource, string dataMember)
        {
            var band = Bands.Count > 0 ? Bands[0] : Bands.Add(new UltraGridBand(dataMember ?? "Band 0", this));
            band.Layout = this;
            var rows = new RowsCollection(band);
            if (dataSource != null)
            {
                var list = ListBindingHelper.GetList(dataSource, dataMember) as IList;
                var props = ListBindingHelper.GetListItemProperties(dataSource, dataMember, null);
                foreach (PropertyDescriptor prop in props)
                {
                    // List-typed properties other than byte arrays get neither a column nor a
                    // child band in this stub, whereas the library's grid shows such properties as
                    // child bands beneath each row.
                    if (typeof(IList).IsAssignableFrom(prop.PropertyType) && prop.PropertyType != typeof(byte[])) continue;
                    var column = band.Columns.Exists(prop.Name) ? band.Columns[prop.Name] : band.Columns.Add(prop.Name);
                    column.PropertyDescriptor = prop;
                    column.DataType ??= Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                }
                if (list != null)
                    foreach (var item in list)
                        rows.AddRow(new UltraGridRow(band, item));
                rows.SourceList = list;
            }
            Rows = rows;
        }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> _items = new List<UltraGridBand>();
        private readonly UltraGridLayout _layout;

        internal BandsCollection(UltraGridLayout layout) { _layout = layout; }

        public int Count => _items.Count;
        public UltraGridBand this[int index] => _items[index];
        public UltraGridBand this[string key] => _items.First(b => b.Key == key);
        public bool Exists(string key) => _items.Any(b => b.Key == key);

        public UltraGridBand Add(UltraGridBand band)
        {
            band.Index = _items.Count;
            band.Layout = _layout;
            _items.Add(band);
            return band;
        }

        public IEnumerator<UltraGridBand> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridBand
    {
        private UltraGridOverride _override;

        public UltraGridBand(string key, object parentBand)
        {
            Key = key;
            Columns = new ColumnsCollection(this);
            Summaries = new SummarySettingsCollection(this);
            ColumnFilters = new ColumnFiltersCollection(this);
        }

        public string Key { get; set; }
        public int Index { get; internal set; }
        public UltraGridLayout Layout { get; internal set; }
        public ColumnsCollection Columns { get; }
        public UltraGridOverride Override => _override ??= new UltraGridOverride();
        public BandHeader Header { get; } = new BandHeader();
        public UltraGridCardSettings CardSettings { get; } = new UltraGridCardSettings();
        public SummarySettingsCollection Summaries { get; }
        public SortedColumnsCollection SortedColumns => _sortedColumns ??= new SortedColumnsCollection(this);
        private SortedColumnsCollection _sortedColumns;
        public ColumnFiltersCollection ColumnFilters { get; }
        public bool CardView { get; set; }
        public bool ColHeadersVisible { get; set; } = true;
        public bool GroupHeadersVisible { get; set; } = true;
        public bool HeaderVisible { get; set; }
        public bool UseRowLayout { get; set; }
        public RowLayoutStyle RowLayoutStyle { get; set; }
        public string AddButtonCaption { get; set; }
        public string ScrollTipField { get; set; }
        public string SummaryFooterCaption { get; set; }
    }

    public class UltraGridChildBand
    {
        public UltraGridChildBand(UltraGridBand band, RowsCollection rows) { Band = band; Rows = rows; }
        public UltraGridBand Band { get; }
        public RowsCollection Rows { get; }
    }

    public class ChildBandsCollection : List<UltraGridChildBand>
    {
        public UltraGridChildBand this[string key] => Find(c => c.Band != null && c.Band.Key == key)
            ?? throw new ArgumentException("No child band " + key, nameof(key));
    }

    public class UltraGridColumn
    {
        public DefaultableBoolean CellMultiLine { get; set; }
        public EmbeddableEditorBase Editor { get; set; }
        public object EditorControl { get; set; }
        public Nullable Nullable { get; set; }
        public SortIndicator SortIndicator { get; set; }
        private ColumnHeader _header;
        private Appearance _cellAppearance;

        public UltraGridColumn(string key) { Key = key; }
        public UltraGridColumn(string key, int index) { Key = key; }

        public UltraGridColumn(string key, int index, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden)
        {
            Key = key;
            ValueList = valueList as IValueList;
            SortIndicator = sortIndicator;
            Hidden = hidden;
        }

        public string Key { get; set; }
        public int Index { get; internal set; }
        public UltraGridBand Band { get; internal set; }
        public ColumnHeader Header => _header ??= new ColumnHeader(this);
        internal PropertyDescriptor PropertyDescriptor { get; set; }
        public bool IsBound => PropertyDescriptor != null;
        public Type DataType { get; set; }
        public bool Hidden { get; set; }
        public bool IsGroupByColumn { get; set; }
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool LockedWidth { get; set; }
        public bool AutoEdit { get; set; }
        public bool ProportionalResize { get; set; }
        public bool TabStop { get; set; } = true;
        public object Tag { get; set; }
        public string Format { get; set; }
        public string Formula { get; set; }
        public object MaxValue { get; set; }
        public IFormulaValueConverter FormulaValueConverter { get; set; }
        public Infragistics.Win.AutoCompleteMode AutoCompleteMode { get; set; }
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public Activation CellActivation { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public ColumnStyle Style { get; set; }
        public IValueList ValueList { get; set; }
        public Appearance CellAppearance { get => _cellAppearance ??= new Appearance(); set => _cellAppearance = value; }
        public Appearance CellButtonAppearance { get; set; }
        public Appearance FilterCellAppearance { get; set; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();

        /// <summary>The width the column's widest text needs, measured with the control font.</summary>
        public int CalculateAutoResizeWidth(PerformAutoSizeType type, bool includeHeader)
        {
            var font = Control.DefaultFont;
            int width = includeHeader ? TextRenderer.MeasureText(Header.Caption ?? Key, font).Width : 0;
            var rows = Band?.Layout?.Rows;
            // Any type other than None measures every row of the layout, including hidden ones,
            // with the default control font, and then adds 6; the library limits VisibleRows to
            // the rows in view and measures with the grid's own font.
            if (rows != null && type != PerformAutoSizeType.None)
                foreach (var row in rows)
                    width = Math.Max(width, TextRenderer.MeasureText(row.GetCellText(this) ?? string.Empty, font).Width);
            return width + 6;
        }

        public void PerformAutoResize(PerformAutoSizeType type) => Width = CalculateAutoResizeWidth(type, true);

        /// <summary>Fits the width to the header and the cells of the visible rows.</summary>
        public void PerformAutoResize() => PerformAutoResize(PerformAutoSizeType.VisibleRows);
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _items = new List<UltraGridColumn>();
        private readonly UltraGridBand _band;

        public ColumnsCollection() { }
        internal ColumnsCollection(UltraGridBand band) { _band = band; }

        public int Count => _items.Count;
        public UltraGridColumn this[int index] => _items[index];
        public UltraGridColumn this[string key] =>
            _items.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException("Key not found: " + key, nameof(key));

        public bool Exists(string key) => _items.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string key) => Exists(key);

        public UltraGridColumn Add(string key) => Add(new UltraGridColumn(key));
        public UltraGridColumn Add(string key, string caption)
        {
            var column = Add(key);
            column.Header.Caption = caption;
            return column;
        }

        public UltraGridColumn Add(UltraGridColumn column)
        {
            column.Band = _band;
            column.Index = _items.Count;
            if (column.Header.VisiblePosition < 0) column.Header.VisiblePosition = column.Index;
            _items.Add(column);
            return column;
        }

        public void AddRange(object[] columns)
        {
            foreach (UltraGridColumn column in columns) Add(column);
        }

        public UltraGridColumn Insert(int index, string key)
        {
            var column = new UltraGridColumn(key) { Band = _band };
            _items.Insert(index, column);
            for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
            return column;
        }

        /// <summary>Removes the columns that no data source property backs.</summary>
        public void ClearUnbound() => _items.RemoveAll(c => !c.IsBound);

        public void Remove(string key) => _items.RemoveAll(c => c.Key == key);
        public void Clear() => _items.Clear();
        public ColumnEnumerator GetEnumerator() => new ColumnEnumerator(_items);
        IEnumerator<UltraGridColumn> IEnumerable<UltraGridColumn>.GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    public class ColumnEnumerator : IEnumerator<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _items;
        private int _index = -1;

        internal ColumnEnumerator(List<UltraGridColumn> items) { _items = items; }

        public UltraGridColumn Current => _items[_index];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++_index < _items.Count;
        public void Reset() => _index = -1;
        public void Dispose() { }
    }

    /// <summary>Caption, position and look of a column's header.</summary>
    public class ColumnHeader
    {
        private Appearance _appearance;

        internal ColumnHeader(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public string Caption { get; set; }
        public int VisiblePosition { get; set; } = -1;
        public string ToolTipText { get; set; }
        public bool Fixed { get; set; }
        public bool Enabled { get; set; } = true;
        public Appearance Appearance { get => _appearance ??= new Appearance(); set => _appearance = value; }
    }

    /// <summary>Caption and look of a band's header.</summary>
    public class BandHeader
    {
        private Appearance _appearance;

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public Appearance Appearance { get => _appearance ??= new Appearance(); set => _appearance = value; }
    }

    public class RowLayoutColumnInfo
    {
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public Size PreferredCellSize { get; set; }
        public int SpanX { get; set; }
        public int SpanY { get; set; }
    }

    public class UltraGridCardSettings
    {
        public bool AutoFit { get; set; }
        public string CaptionField { get; set; }
        public CardScrollbars CardScrollbars { get; set; }
        public int MaxCardAreaRows { get; set; }
    }

    public class UltraGridOverride
    {
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        public RowFilterMode RowFilterMode { get; set; }
        public RowFilterAction RowFilterAction { get; set; }
        public GroupBySummaryDisplayStyle GroupBySummaryDisplayStyle { get; set; }
        public IFilterUIProvider FilterUIProvider { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public int CellPadding { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public MergedCellStyle MergedCellStyle { get; set; }
        public string NullText { get; set; }
        public Appearance RowAppearance { get; set; } = new Appearance();
        public int RowSelectorWidth { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public int RowSizingAutoMaxLines { get; set; }
        public int RowSpacingBefore { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeGroupByRow { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }
        public Appearance SummaryFooterAppearance { get; set; } = new Appearance();
        public Appearance SummaryFooterCaptionAppearance { get; set; } = new Appearance();
        public DefaultableBoolean SummaryFooterCaptionVisible { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
        public DefaultableBoolean WrapHeaderText { get; set; }
    }

    public class AddNewBox
    {
        public string Prompt { get; set; }
        public bool Hidden { get; set; } = true;
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
        public string Prompt { get; set; }
        public Appearance PromptAppearance { get; set; } = new Appearance();
    }

    public class ValueListsCollection : IEnumerable<ValueList>
    {
        private readonly List<ValueList> _items = new List<ValueList>();

        public int Count => _items.Count;
        public ValueList this[int index] => _items[index];
        public ValueList this[string key] => _items.First(v => v.Key == key);
        public bool Exists(string key) => _items.Any(v => v.Key == key);
        public ValueList Add(string key) { var list = new ValueList { Key = key }; _items.Add(list); return list; }
        /// <summary>Adds a list under a generated key ("ValueList1", "ValueList2", ...).</summary>
        public ValueList Add()
        {
            int n = _items.Count + 1;
            while (Exists("ValueList" + n)) n++;
            return Add("ValueList" + n);
        }
        /// <summary>Removes the list of that key; no list of that key, no change.</summary>
        public void Remove(string key) => _items.RemoveAll(v => v.Key == key);
        public IEnumerator<ValueList> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _items = new List<UltraGridColumn>();
        private readonly UltraGridBand _band;

        internal SortedColumnsCollection(UltraGridBand band) { _band = band; }

        public int Count => _items.Count;
        public UltraGridColumn this[int index] => _items[index];
        public int IndexOf(UltraGridColumn column) => _items.IndexOf(column);
        public int IndexOf(string key) => _items.FindIndex(c => c.Key == key);
        public void Clear() => _items.Clear();
        public int Add(string key, bool descending) => Add(key, descending, false);

        /// <summary>Sorts (or groups) by the column; the column's header shows the direction.</summary>
        public int Add(string key, bool descending, bool groupBy)
        {
            // Only the sort indicator, the group-by flag and the column's place in this list
            // change: this stub neither reorders nor groups the rows, whereas the library sorts or
            // groups the band's rows by these columns. An unknown key throws ArgumentException
            // from the column indexer.
            var column = _band.Columns[key];
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            column.IsGroupByColumn = groupBy;
            _items.Remove(column);
            _items.Add(column);
            return _items.Count - 1;
        }
        public IEnumerator<UltraGridColumn> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SummarySettings
    {
        private Appearance _appearance;

        public SummarySettings(string key, SummaryType type, UltraGridColumn sourceColumn)
        {
            Key = key;
            SummaryType = type;
            SourceColumn = sourceColumn;
        }

        public string Key { get; }
        public SummaryType SummaryType { get; }
        public UltraGridColumn SourceColumn { get; }
        public string DisplayFormat { get; set; }
        public Appearance Appearance => _appearance ??= new Appearance();
    }

    public class SummarySettingsCollection : IEnumerable<SummarySettings>
    {
        private readonly List<SummarySettings> _items = new List<SummarySettings>();
        private readonly UltraGridBand _band;

        internal SummarySettingsCollection(UltraGridBand band) { _band = band; }

        public int Count => _items.Count;
        public SummarySettings this[int index] => _items[index];
        public SummarySettings this[string key] => _items.First(s => s.Key == key);
        public bool Exists(string key) => _items.Any(s => s.Key == key);
        public void Clear() => _items.Clear();

        public SummarySettings Add(string key, SummaryType type, ICustomSummaryCalculator calculator, UltraGridColumn sourceColumn, SummaryPosition position, UltraGridColumn summaryPositionColumn)
        {
            // The calculator, position and summaryPositionColumn arguments are ignored, and no
            // summary value is ever computed, whereas the library computes the summary over the
            // band's rows and places it as asked.
            var summary = new SummarySettings(key, type, sourceColumn);
            _items.Add(summary);
            return summary;
        }

        /// <summary>A built-in summary of the source column, shown at the given position.</summary>
        public SummarySettings Add(string key, SummaryType type, UltraGridColumn sourceColumn, SummaryPosition position) =>
            Add(key, type, null, sourceColumn, position, null);
        public SummarySettings Add(SummaryType type, UltraGridColumn sourceColumn)
        {
            var summary = new SummarySettings(sourceColumn?.Key, type, sourceColumn);
            _items.Add(summary);
            return summary;
        }

        public IEnumerator<SummarySettings> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface ICustomSummaryCalculator
    {
        void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);
        void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);
        object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
    }

    public class ColumnFilter
    {
        public ColumnFilter(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
        public string Key => Column?.Key;
        public FilterConditionsCollection FilterConditions { get; } = new FilterConditionsCollection();
        public FilterLogicalOperator LogicalOperator { get; set; }
        public void ClearFilterConditions() => FilterConditions.Clear();
    }

    public class FilterConditionsCollection : IEnumerable<FilterCondition>
    {
        private readonly List<FilterCondition> _items = new List<FilterCondition>();
        public int Count => _items.Count;
        public FilterCondition[] All => _items.ToArray();
        public FilterCondition Add(FilterCondition condition) { _items.Add(condition); return condition; }
        public FilterCondition Add(FilterComparisionOperator op, object compareValue) => Add(new FilterCondition(op, compareValue));
        public void Clear() => _items.Clear();
        public IEnumerator<FilterCondition> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ColumnFiltersCollection : IEnumerable<ColumnFilter>
    {
        private readonly Dictionary<string, ColumnFilter> _items = new Dictionary<string, ColumnFilter>(StringComparer.OrdinalIgnoreCase);
        private readonly UltraGridBand _band;

        internal ColumnFiltersCollection(UltraGridBand band) { _band = band; }

        /// <summary>How the filters of the different columns combine.</summary>
        public FilterLogicalOperator LogicalOperator { get; set; }

        public ColumnFilter this[string key]
        {
            get
            {
                // This stub only stores the conditions and never hides rows by them, unlike the
                // library's grid, which filters rows by its column filters. A key that names no
                // column throws ArgumentException from the column indexer before any filter is
                // stored.
                if (!_items.TryGetValue(key, out var filter))
                    _items[key] = filter = new ColumnFilter(_band.Columns[key]);
                return filter;
            }
        }

        public ColumnFilter this[UltraGridColumn column] => this[column.Key];

        public bool Exists(string key) => _items.ContainsKey(key);

        public void ClearAllFilters()
        {
            foreach (var filter in _items.Values) filter.ClearFilterConditions();
        }

        public IEnumerator<ColumnFilter> GetEnumerator() => _items.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FilterCondition
    {
        /// <summary>The compare value meaning "any non-blank cell".</summary>
        public static readonly object NonBlankCellValue = new object();

        public FilterCondition() { }

        public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            ComparisionOperator = comparisionOperator;
            CompareValue = compareValue;
        }

        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue)
            : this(comparisionOperator, compareValue)
        {
            Column = column;
        }

        public UltraGridColumn Column { get; internal set; }
        public FilterComparisionOperator ComparisionOperator { get; set; }
        public object CompareValue { get; set; }
    }

    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}
