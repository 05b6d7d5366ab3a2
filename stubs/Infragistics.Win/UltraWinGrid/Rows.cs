// Stand-in for the grid's rows and cells (Infragistics.Win.UltraWinGrid: UltraGridRow,
// UltraGridGroupByRow, UltraGridCell, RowsCollection, RowUIElement): a row wraps one item of the
// bound list and its cells read and write that item's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Rows wrap items of the bound list: a cell's Value reads and writes the item through its
    /// column's property descriptor and keeps its own value only when the column or row is unbound,
    /// while RowsCollection renumbers every row's Index after each removal or move so that sibling
    /// lookups stay in step.
    /// </summary>
    public class UltraGridRow
    {
        public int Height { get; set; }
        private Appearance _appearance;
        private Appearance _cellAppearance;
        private Appearance _rowSelectorAppearance;
        private CellsCollection _cells;

        internal UltraGridRow(UltraGridBand band, object listObject)
        {
            Band = band;
            ListObject = listObject;
        }

        public UltraGridBand Band { get; }
        public object ListObject { get; }
        public int Index { get; internal set; }
        internal RowsCollection ParentCollection { get; set; }
        public CellsCollection Cells => _cells ??= new CellsCollection(this);
        public ChildBandsCollection ChildBands { get; } = new ChildBandsCollection();
        public Activation Activation { get; set; }
        public bool Hidden { get; set; }
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public object Tag { get; set; }
        /// <summary>Whether the row shows the plus/minus sign that expands its child rows.</summary>
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public virtual bool IsGroupByRow => false;
        public bool IsDataRow => !IsGroupByRow;
        public Appearance Appearance { get => _appearance ??= new Appearance(); set => _appearance = value; }
        public Appearance CellAppearance { get => _cellAppearance ??= new Appearance(); set => _cellAppearance = value; }
        public Appearance RowSelectorAppearance { get => _rowSelectorAppearance ??= new Appearance(); set => _rowSelectorAppearance = value; }

        public bool IsDeleted => ListObject is System.Data.DataRowView view && view.Row.RowState == System.Data.DataRowState.Deleted;

        public bool HasNextSibling() => ParentCollection != null && Index < ParentCollection.Count - 1;

        public UltraGridRow GetSibling(SiblingRow sibling)
        {
            if (ParentCollection == null || ParentCollection.Count == 0) return null;
            switch (sibling)
            {
                case SiblingRow.First: return ParentCollection[0];
                case SiblingRow.Next: return HasNextSibling() ? ParentCollection[Index + 1] : null;
                default: return null;
            }
        }

        public object GetCellValue(UltraGridColumn column) => Cells[column].Value;

        public string GetCellText(UltraGridColumn column) => Cells[column].Text;

        /// <summary>Removes the row's item from the bound list and the row from its collection.</summary>
        public bool Delete(bool displayPrompt)
        {
            // The displayPrompt argument is ignored, so no confirmation is shown, unlike
            // Infragistics, where true lets the grid ask before deleting.
            if (ListObject is System.Data.DataRowView view) view.Row.Delete();
            else if (ParentCollection?.SourceList is IList list && !list.IsReadOnly && !list.IsFixedSize) list.Remove(ListObject);
            ParentCollection?.RemoveRow(this);
            return true;
        }

        public void Activate()
        {
            if (Band?.Layout?.Grid is UltraGrid grid) grid.ActiveRow = this;
        }

        /// <summary>
        /// Refresh does nothing in this stub, unlike Infragistics, where it repaints the row.
        /// </summary>
        public void Refresh() { }
        /// <summary>
        /// Update returns true without committing anything, unlike Infragistics, where it writes
        /// the row's pending changes to the data source.
        /// </summary>
        public bool Update() => true;
    }

    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGridBand band, object value) : base(band, null) { Value = value; }
        public object Value { get; }
        public RowsCollection Rows { get; } = new RowsCollection(null);
        public override bool IsGroupByRow => true;
    }

    public class UltraGridCell
    {
        public string SelText { get; set; }
        public bool Activated { get; set; }
        public Activation Activation { get; set; }
        public object EditorComponent { get; set; }
        public bool Selected { get; set; }
        public string ToolTipText { get; set; }
        /// <summary>Set while the grid edits this cell (PerformAction EnterEditMode until ExitEditMode).</summary>
        public bool IsInEditMode { get; internal set; }
        private EmbeddableEditorBase _editor;
        /// <summary>The column's editor, or the cell's own masked editor when the column has none.</summary>
        public EmbeddableEditorBase EditorResolved => Column.Editor ?? (_editor ??= new EditorWithMask());
        private Appearance _appearance;
        private object _value;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        public UltraGridBand Band => Row.Band;
        public bool IsDataCell => true;
        public bool Hidden { get; set; }
        public bool DroppedDown { get; set; }
        public int SelStart { get; set; }
        public object Tag { get; set; }
        public IValueList ValueList { get; set; }
        public IValueList ValueListResolved => ValueList ?? Column.ValueList;
        public ColumnStyle Style { get; set; }

        /// <summary>The element showing the cell in its grid; null when the cell is not on screen.</summary>
        public UIElement GetUIElement() => (Row.Band?.Layout?.Grid as UltraGridBase)?.ElementOf(this);
        public Appearance Appearance { get => _appearance ??= new Appearance(); set => _appearance = value; }

        /// <summary>The bound item's property for this column, or the value last set when unbound.</summary>
        public object Value
        {
            get => Column.PropertyDescriptor != null && Row.ListObject != null ? Column.PropertyDescriptor.GetValue(Row.ListObject) : _value;
            set
            {
                // The grid's BeforeCellUpdate may cancel the change.
                if (Row.Band?.Layout?.Grid is UltraGrid grid && !grid.OnBeforeCellUpdate(this, value)) return;
                if (Column.PropertyDescriptor != null && Row.ListObject != null && !Column.PropertyDescriptor.IsReadOnly)
                    Column.PropertyDescriptor.SetValue(Row.ListObject, value);
                else
                    _value = value;
                (Row.Band?.Layout?.Grid as Control)?.Invalidate();
            }
        }

        public string Text
        {
            get
            {
                var value = Value;
                if (value == null || value is DBNull) return string.Empty;
                if (ValueListResolved is ValueList list)
                {
                    var item = list.FindByDataValue(value);
                    if (item != null) return item.DisplayText;
                }
                return !string.IsNullOrEmpty(Column.Format) && value is IFormattable f ? f.ToString(Column.Format, null) : value.ToString();
            }
        }

        public void Activate()
        {
            if (Row.Band?.Layout?.Grid is UltraGrid grid) { grid.ActiveRow = Row; grid.ActiveCell = this; }
        }
    }

    public class CellsCollection : Infragistics.Shared.KeyedSubObjectsCollectionBase, IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow _row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> _cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row) { _row = row; }

        public int Count => _row.Band.Columns.Count;
        public UltraGridCell this[string key] => this[_row.Band.Columns[key]];
        public UltraGridCell this[int index] => this[_row.Band.Columns[index]];

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                if (!_cells.TryGetValue(column, out var cell))
                    _cells[column] = cell = new UltraGridCell(_row, column);
                return cell;
            }
        }

        public override bool Exists(string key) => _row.Band.Columns.Exists(key);

        public IEnumerator<UltraGridCell> GetEnumerator() => _row.Band.Columns.Select(c => this[c]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> _items = new List<UltraGridRow>();

        internal RowsCollection(UltraGridBand band) { Band = band; }

        public UltraGridBand Band { get; }
        internal IList SourceList { get; set; }
        /// <summary>The filters of these rows; they are kept on the rows' band.</summary>
        public ColumnFiltersCollection ColumnFilters => Band?.ColumnFilters;
        public int Count => _items.Count;
        public UltraGridRow this[int index] => _items[index];

        internal void AddRow(UltraGridRow row)
        {
            row.Index = _items.Count;
            row.ParentCollection = this;
            _items.Add(row);
        }

        internal void RemoveRow(UltraGridRow row)
        {
            _items.Remove(row);
            for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
        }

        public int IndexOf(UltraGridRow row) => _items.IndexOf(row);

        public void Move(UltraGridRow row, int newIndex)
        {
            _items.Remove(row);
            _items.Insert(Math.Min(newIndex, _items.Count), row);
            for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
        }

        /// <summary>
        /// Refresh does nothing in this stub, unlike Infragistics, where the rows are refreshed as
        /// the action asks.
        /// </summary>
        public void Refresh(RefreshRow action) { }

        /// <summary>Refreshes these rows and, when recursive, the rows of their group-by rows.</summary>
        public void Refresh(RefreshRow action, bool recursive)
        {
            Refresh(action);
            if (!recursive) return;
            foreach (var row in _items.OfType<UltraGridGroupByRow>()) row.Rows.Refresh(action, true);
        }

        /// <summary>
        /// The recursive argument is ignored, so only these rows are expanded, unlike Infragistics,
        /// where true also expands their descendants.
        /// </summary>
        public void ExpandAll(bool recursive)
        {
            foreach (var row in _items) row.Expanded = true;
        }

        public IEnumerable<UltraGridRow> GetRowEnumerator(GridRowType rowType, UltraGridBand band, UltraGridBand lowestBand) =>
            _items.Where(r => (rowType == GridRowType.DataRow) == r.IsDataRow && (band == null || r.Band == band));

        public IEnumerator<UltraGridRow> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RowUIElement : UIElement
    {
    }
}
