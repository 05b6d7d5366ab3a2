// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid.SfDataGrid): selection, current cell,
// clicks, editing, row and cell styles and row/column indexes. Row index 0 is the header; the records
// follow from 1 in view order. Column indexes are positions in Columns.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Data;
using Syncfusion.UI.Xaml.ScrollAxis;

namespace Syncfusion.UI.Xaml.Grid;

public partial class SfDataGrid
{
    private bool _syncingSelection;
    private SelectionController _selectionController;

    /// <summary>Current cell and its editing.</summary>
    public SelectionController SelectionController => _selectionController ??= new SelectionController(this);

    internal DataGrid InnerGrid => _inner;

    private void AttachInner()
    {
        _inner.SelectionChanged += Inner_SelectionChanged;
        _inner.CurrentCellChanged += Inner_CurrentCellChanged;
        _inner.ColumnReordered += Inner_ColumnReordered;
        _inner.BeginningEdit += Inner_BeginningEdit;
        _inner.CellEditEnding += Inner_CellEditEnding;
        _inner.AddHandler(MouseUpEvent, new MouseButtonEventHandler(Inner_MouseUp), true);
        _inner.AddHandler(MouseDownEvent, new MouseButtonEventHandler(Inner_MouseDown), true);
    }

    #region Selection and current item

    private void ApplySelectionSettings()
    {
        _inner.SelectionMode = SelectionMode is GridSelectionMode.Multiple or GridSelectionMode.Extended ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
        _inner.SelectionUnit = SelectionUnit switch
        {
            GridSelectionUnit.Cell => DataGridSelectionUnit.Cell,
            GridSelectionUnit.Any => DataGridSelectionUnit.CellOrRowHeader,
            _ => DataGridSelectionUnit.FullRow
        };
        _inner.IsHitTestVisible = true;
        if (SelectionMode == GridSelectionMode.None)
        {
            ClearSelections();
        }
    }

    private void Inner_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // the inner grid's routed event stops here; the grid raises its own
        e.Handled = true;
        if (SelectionMode == GridSelectionMode.None && _inner.SelectedItems.Count > 0)
        {
            _inner.UnselectAll();
            return;
        }
        var removed = e.RemovedItems.Cast<object>().Where(SelectedItems.Contains).ToList();
        var added = e.AddedItems.Cast<object>().Where(i => i != System.Windows.Data.CollectionView.NewItemPlaceholder && !SelectedItems.Contains(i)).ToList();
        foreach (var item in removed)
        {
            SelectedItems.Remove(item);
        }
        foreach (var item in added)
        {
            SelectedItems.Add(item);
        }
        _syncingSelection = true;
        try
        {
            SelectedItem = _inner.SelectedItem;
        }
        finally
        {
            _syncingSelection = false;
        }
        if (added.Count > 0 || removed.Count > 0)
        {
            // Only the added items go into the event args in this stub; Syncfusion's selection
            // changed args also carry the removed items.
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(added));
        }
    }

    private void OnSelectedItemChanged(object item)
    {
        if (_syncingSelection)
        {
            return;
        }
        _inner.SelectedItem = item;
    }

    private void Inner_CurrentCellChanged(object sender, EventArgs e)
    {
        var item = _inner.CurrentItem;
        if (item == System.Windows.Data.CollectionView.NewItemPlaceholder)
        {
            item = null;
        }
        _syncingSelection = true;
        try
        {
            CurrentItem = item;
        }
        finally
        {
            _syncingSelection = false;
        }
    }

    private void OnCurrentItemChanged(object item)
    {
        if (_syncingSelection)
        {
            return;
        }
        if (item == null || _displayItems.Contains(item))
        {
            _inner.CurrentItem = item;
        }
    }

    public void SelectAll()
    {
        if (_inner.SelectionMode == DataGridSelectionMode.Extended)
        {
            _inner.SelectAll();
        }
    }

    /// <summary>Clears the selection; the current record stays current.</summary>
    public void ClearSelections()
    {
        if (_inner.SelectionUnit == DataGridSelectionUnit.FullRow)
        {
            _inner.UnselectAll();
        }
        else
        {
            _inner.UnselectAllCells();
        }
        SelectedItems.Clear();
    }

    #endregion

    #region Indexes

    /// <summary>
    /// Always 0 in this stub; in Syncfusion the header index moves down by the rows shown above the
    /// header, such as stacked header rows.
    /// </summary>
    public int GetHeaderIndex() => 0;

    /// <summary>Row index of a record, -1 when it is not shown.</summary>
    public int ResolveToRowIndex(object record)
    {
        // Only records are counted, in view order, so group caption rows and summary rows take no
        // row index in this stub, unlike Syncfusion, whose row indexes count them too.
        var index = record == null ? -1 : _displayItems.IndexOf(record);
        return index < 0 ? -1 : index + GetHeaderIndex() + 1;
    }

    /// <summary>Column index of the first column that is shown.</summary>
    public int ResolveToStartColumnIndex()
    {
        // Only hidden columns are skipped here; Syncfusion's start column index also counts the
        // row header and group indent columns in front of the first column.
        var first = Columns.FirstOrDefault(c => !c.IsHidden);
        return first == null ? 0 : Columns.IndexOf(first);
    }

    /// <summary>The record at a row index, null for the header or outside the records.</summary>
    internal object RecordAt(int rowIndex)
    {
        var index = rowIndex - GetHeaderIndex() - 1;
        return index >= 0 && index < _displayItems.Count ? _displayItems[index] : null;
    }

    internal int LastRowIndex => _displayItems.Count + GetHeaderIndex();

    internal RowColumnIndex CurrentRowColumnIndex
    {
        get
        {
            var cell = _inner.CurrentCell;
            if (!cell.IsValid || cell.Column is not ColumnAdapter adapter)
            {
                return RowColumnIndex.Empty;
            }
            return new RowColumnIndex(ResolveToRowIndex(cell.Item), Columns.IndexOf(adapter.Column));
        }
    }

    /// <summary>Brings a row (and column) into view.</summary>
    public void ScrollInView(RowColumnIndex rowColumnIndex)
    {
        var record = RecordAt(rowColumnIndex.RowIndex);
        if (record == null)
        {
            return;
        }
        var column = rowColumnIndex.ColumnIndex >= 0 && rowColumnIndex.ColumnIndex < Columns.Count ? Columns[rowColumnIndex.ColumnIndex].Adapter : null;
        if (column != null)
        {
            _inner.ScrollIntoView(record, column);
        }
        else
        {
            _inner.ScrollIntoView(record);
        }
    }

    /// <summary>Makes a cell current, selecting its row (alone when the selection is to be cleared).</summary>
    public void MoveCurrentCell(RowColumnIndex rowColumnIndex, bool needToClearSelection = true)
    {
        var record = RecordAt(rowColumnIndex.RowIndex);
        var column = rowColumnIndex.ColumnIndex >= 0 && rowColumnIndex.ColumnIndex < Columns.Count ? Columns[rowColumnIndex.ColumnIndex] : null;
        if (record == null || column?.Adapter == null)
        {
            return;
        }
        if (needToClearSelection || _inner.SelectionMode == DataGridSelectionMode.Single)
        {
            ClearSelections();
        }
        if (_inner.SelectionUnit == DataGridSelectionUnit.FullRow)
        {
            if (_inner.SelectionMode == DataGridSelectionMode.Single)
            {
                _inner.SelectedItem = record;
            }
            else if (!_inner.SelectedItems.Contains(record))
            {
                _inner.SelectedItems.Add(record);
            }
        }
        _inner.CurrentCell = new DataGridCellInfo(record, column.Adapter);
        _inner.ScrollIntoView(record, column.Adapter);
    }

    #endregion

    #region Clicks and tooltips

    private void Inner_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ClickCount != 2 || FindCell(e.OriginalSource as DependencyObject) is not GridCell cell)
        {
            return;
        }
        var record = cell.DataContext;
        CellDoubleTapped?.Invoke(this, new GridCellDoubleTappedEventArgs(cell.GridColumn, record, new RowColumnIndex(ResolveToRowIndex(record), Columns.IndexOf(cell.GridColumn)), e.ChangedButton));
    }

    private void Inner_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (FindCell(e.OriginalSource as DependencyObject) is not GridCell cell)
        {
            return;
        }
        var record = cell.DataContext;
        CellTapped?.Invoke(this, new GridCellTappedEventArgs(cell.GridColumn, record, new RowColumnIndex(ResolveToRowIndex(record), Columns.IndexOf(cell.GridColumn)), e.ChangedButton));
        // with editing on tap, a click on an editable cell opens its editor
        if (e.ChangedButton == MouseButton.Left && EditTrigger == EditTrigger.OnTap && !cell.IsEditing && !cell.IsReadOnly && AllowEditing)
        {
            _inner.CurrentCell = new DataGridCellInfo(cell);
            _inner.BeginEdit(e);
        }
    }

    private static GridCell FindCell(DependencyObject element)
    {
        while (element != null && element is not GridCell)
        {
            element = element is System.Windows.Media.Visual or System.Windows.Media.Media3D.Visual3D
                ? System.Windows.Media.VisualTreeHelper.GetParent(element)
                : LogicalTreeHelper.GetParent(element);
        }
        return element as GridCell;
    }

    internal void RaiseCellToolTipOpening(GridCellToolTipOpeningEventArgs args)
    {
        CellToolTipOpening?.Invoke(this, args);
    }

    internal void RaiseResizingColumns(ResizingColumnsEventArgs args)
    {
        ResizingColumns?.Invoke(this, args);
    }

    /// <summary>A link cell was clicked: listeners may handle it, otherwise the shell opens the link.</summary>
    internal void RequestNavigate(GridColumn column, object record, string text)
    {
        var args = new CurrentCellRequestNavigateEventArgs(text, record, new RowColumnIndex(ResolveToRowIndex(record), Columns.IndexOf(column)));
        CurrentCellRequestNavigate?.Invoke(this, args);
        if (args.Handled || string.IsNullOrWhiteSpace(text))
        {
            return;
        }
        try
        {
            Process.Start(new ProcessStartInfo { FileName = text, UseShellExecute = true });
        }
        catch (Exception)
        {
            // a link the shell cannot open does nothing
        }
    }

    /// <summary>Text a cell shows for a record.</summary>
    internal string GetCellText(object record, GridColumn column)
    {
        var value = PropertyAccessProvider.Default.GetValue(record, column.MappingName);
        return value == null || value is DBNull ? string.Empty : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
    }

    #endregion

    #region Columns moved by the user

    private void Inner_ColumnReordered(object sender, DataGridColumnEventArgs e)
    {
        var moved = (e.Column as ColumnAdapter)?.Column;
        var from = moved == null ? -1 : Columns.IndexOf(moved);
        var ordered = Columns.Where(c => c.Adapter != null).OrderBy(c => c.Adapter.DisplayIndex).ToList();
        _syncingColumns = true;
        try
        {
            for (var i = 0; i < ordered.Count; i++)
            {
                var index = Columns.IndexOf(ordered[i]);
                if (index != i)
                {
                    Columns.Move(index, i);
                }
            }
        }
        finally
        {
            _syncingColumns = false;
        }
        QueryColumnDragging?.Invoke(this, new QueryColumnDraggingEventArgs(from, moved == null ? -1 : Columns.IndexOf(moved), QueryColumnDraggingReason.Dropped));
        UpdateSummaries();
    }

    #endregion

    #region Editing

    private void ApplyEditing()
    {
        _inner.IsReadOnly = !AllowEditing;
        foreach (var column in Columns)
        {
            UpdateAdapter(column);
        }
    }

    private void Inner_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
    {
        var column = (e.Column as ColumnAdapter)?.Column;
        var args = new CurrentCellBeginEditEventArgs(new RowColumnIndex(ResolveToRowIndex(e.Row.Item), column == null ? -1 : Columns.IndexOf(column)), column);
        CurrentCellBeginEdit?.Invoke(this, args);
        e.Cancel = args.Cancel;
    }

    private void Inner_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        var column = (e.Column as ColumnAdapter)?.Column;
        var index = new RowColumnIndex(ResolveToRowIndex(e.Row.Item), column == null ? -1 : Columns.IndexOf(column));
        // raised once the edit has been committed or cancelled
        Dispatcher.BeginInvoke(new Action(() =>
        {
            if (!e.Cancel)
            {
                CurrentCellEndEdit?.Invoke(this, new CurrentCellEndEditEventArgs(index));
            }
        }));
    }

    /// <summary>
    /// Commits an edited cell: CurrentCellValidating may change or reject the value; an accepted value
    /// is converted to the record's type and written. A rejected one keeps the editor open with the message.
    /// </summary>
    internal bool CommitCell(GridColumn column, FrameworkElement editor)
    {
        var record = editor?.DataContext;
        if (record == null)
        {
            return true;
        }
        var oldValue = PropertyAccessProvider.Default.GetValue(record, column.MappingName);
        var args = new CurrentCellValidatingEventArgs(oldValue, column.GetEditorValue(editor), column, record);
        CurrentCellValidating?.Invoke(this, args);
        if (!args.IsValid)
        {
            editor.ToolTip = args.ErrorMessage;
            return false;
        }
        object value;
        try
        {
            value = column.ConvertEditedValue(args.NewValue, record);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException)
        {
            editor.ToolTip = e.Message;
            return false;
        }
        column.WriteValue(editor, record, value);
        editor.ClearValue(ToolTipProperty);
        return true;
    }

    #endregion

    #region Row and cell styles

    /// <summary>A row takes the style the row style selector picks for its record, or the grid's row style.</summary>
    internal void ApplyRowStyle(VirtualizingCellsControl row, object record)
    {
        var style = RowStyleSelector?.SelectStyle(new DataRowBase(record, ResolveToRowIndex(record)), row) ?? RowStyle;
        if (style != null && (style.TargetType == null || style.TargetType.IsInstanceOfType(row)))
        {
            row.Style = style;
        }
        else
        {
            row.ClearValue(StyleProperty);
        }
    }

    private void RefreshRowStyles()
    {
        foreach (var row in Descendants<VirtualizingCellsControl>(_inner))
        {
            ApplyRowStyle(row, row.Item);
        }
    }

    /// <summary>Cells (of one column, or all) take their styles anew.</summary>
    private void RefreshCellStyles(GridColumn column)
    {
        foreach (var cell in Descendants<GridCell>(_inner).Where(c => column == null || c.GridColumn == column))
        {
            cell.ApplyColumnStyle();
        }
    }

    /// <summary>The row of a record takes its row and cell styles anew, e.g. after its values changed.</summary>
    internal void RefreshRow(object record)
    {
        if (record == null || _inner.ItemContainerGenerator.ContainerFromItem(record) is not VirtualizingCellsControl row)
        {
            return;
        }
        ApplyRowStyle(row, record);
        foreach (var cell in Descendants<GridCell>(row))
        {
            cell.ApplyColumnStyle();
        }
    }

    #endregion
}

/// <summary>Holds the grid's current cell manager.</summary>
public class SelectionController
{
    internal SelectionController(SfDataGrid grid)
    {
        CurrentCellManager = new CurrentCellManager(grid);
    }

    public CurrentCellManager CurrentCellManager { get; }
}

/// <summary>The current cell of the grid and its editing.</summary>
public class CurrentCellManager
{
    private readonly SfDataGrid _grid;

    internal CurrentCellManager(SfDataGrid grid)
    {
        _grid = grid;
    }

    public RowColumnIndex CurrentRowColumnIndex => _grid.CurrentRowColumnIndex;

    /// <summary>The current cell, null when there is none.</summary>
    public CurrentCellInfo CurrentCell
    {
        get
        {
            var cell = _grid.InnerGrid.CurrentCell;
            return cell.IsValid && cell.Column is ColumnAdapter adapter ? new CurrentCellInfo(_grid, cell.Item, adapter) : null;
        }
    }

    public bool BeginEdit()
    {
        return _grid.InnerGrid.BeginEdit();
    }

    /// <summary>Ends editing the current cell, committing the value or dropping it.</summary>
    public bool EndEdit(bool canCommit = true)
    {
        return canCommit ? _grid.InnerGrid.CommitEdit(DataGridEditingUnit.Cell, true) : _grid.InnerGrid.CancelEdit(DataGridEditingUnit.Cell);
    }
}

public class CurrentCellInfo
{
    private readonly SfDataGrid _grid;
    private readonly ColumnAdapter _adapter;

    internal CurrentCellInfo(SfDataGrid grid, object record, ColumnAdapter adapter)
    {
        _grid = grid;
        _adapter = adapter;
        Record = record;
    }

    public object Record { get; }

    public GridColumn Column => _adapter.Column;

    /// <summary>Whether the cell's editor is open.</summary>
    public bool IsEditing => (_adapter.GetCellContent(Record)?.Parent as DataGridCell)?.IsEditing == true;
}
