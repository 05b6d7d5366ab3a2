// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids.XamGrid): a data grid with keyed
// columns, the selection settings it is given (row selection mode, click action, selected rows) and
// the cell and selection events the screens handle.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids;

/// <summary>
/// This stub builds the grid on the WPF DataGrid, so the DataGrid members it inherits are not part
/// of the Infragistics XamGrid, which is a control of its own.
/// </summary>
public class XamGrid : DataGrid
{
    private SelectionSettings _selectionSettings = new();

    public XamGrid()
    {
        AutoGenerateColumns = false;
        ApplySelectionSettings();
    }

    public event EventHandler<CellClickedEventArgs>? CellDoubleClicked;
    public event EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>? SelectedRowsCollectionChanged;
    public event EventHandler<DataObjectCreationEventArgs>? DataObjectRequested;

    public SelectionSettings SelectionSettings
    {
        get => _selectionSettings;
        set
        {
            _selectionSettings = value ?? new SelectionSettings();
            ApplySelectionSettings();
        }
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        var current = new SelectedRowsCollection(SelectedItems.Cast<object>().Where(i => i != System.Windows.Data.CollectionView.NewItemPlaceholder).Select(i => new Row(i)));
        _selectionSettings.SelectedRows = current;
        // The event arguments here carry no selection, unlike Infragistics, whose arguments also
        // hold the previously and newly selected rows; handlers must read
        // SelectionSettings.SelectedRows instead.
        SelectedRowsCollectionChanged?.Invoke(this, new SelectionCollectionChangedEventArgs<SelectedRowsCollection>());
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);

        var cell = FindParent<DataGridCell>(e.OriginalSource as DependencyObject);
        if (cell?.Column is not Column column || cell.DataContext == null || cell.DataContext == System.Windows.Data.CollectionView.NewItemPlaceholder)
        {
            return;
        }

        CellDoubleClicked?.Invoke(this, new CellClickedEventArgs(new Cell(new Row(cell.DataContext), column)));
    }

    protected override void OnAddingNewItem(AddingNewItemEventArgs e)
    {
        var args = new DataObjectCreationEventArgs(ItemsSource is System.ComponentModel.ICollectionView or System.Data.DataView
            ? typeof(System.Data.DataRowView)
            : ItemsSource?.GetType().GetGenericArguments().FirstOrDefault());
        DataObjectRequested?.Invoke(this, args);
        if (args.NewObject != null)
        {
            e.NewItem = args.NewObject;
        }

        base.OnAddingNewItem(e);
    }

    private void ApplySelectionSettings()
    {
        SelectionMode = _selectionSettings.RowSelection == SelectionType.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
        SelectionUnit = _selectionSettings.CellClickAction == CellSelectionAction.SelectCell ? DataGridSelectionUnit.Cell : DataGridSelectionUnit.FullRow;
    }

    private static T? FindParent<T>(DependencyObject? element) where T : DependencyObject
    {
        while (element != null && element is not T)
        {
            element = element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }

        return element as T;
    }
}
