// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids): the columns, rows, cells,
// selection settings and event arguments of a XamGrid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids;

public enum SelectionType
{
    None,
    Single,
    Multiple,
}

public enum CellSelectionAction
{
    SelectCell,
    SelectRow,
}

public class SelectionSettings
{
    public SelectionType RowSelection { get; set; } = SelectionType.Single;
    public CellSelectionAction CellClickAction { get; set; } = CellSelectionAction.SelectCell;

    /// <summary>The rows selected in the grid, kept up to date by the grid.</summary>
    public SelectedRowsCollection SelectedRows { get; internal set; } = new(Enumerable.Empty<Row>());
}

public class SelectedRowsCollection : ReadOnlyCollection<Row>
{
    internal SelectedRowsCollection(IEnumerable<Row> rows) : base(rows.ToList())
    {
    }
}

public class SelectionCollectionChangedEventArgs<T> : EventArgs
{
    internal SelectionCollectionChangedEventArgs()
    {
    }
}

/// <summary>A row of the grid: the data item it shows.</summary>
public class Row
{
    internal Row(object data) => Data = data;

    public object Data { get; }
}

/// <summary>A grid column; Key is the item property it shows.</summary>
public interface Column
{
    string? Key { get; }
}

public class Cell
{
    internal Cell(Row row, Column column)
    {
        Row = row;
        Column = column;
    }

    public Row Row { get; }
    public Column Column { get; }

    public object? Value => Column.Key == null ? null : TypeDescriptor.GetProperties(Row.Data).Find(Column.Key, true)?.GetValue(Row.Data);
}

public class CellClickedEventArgs : EventArgs
{
    public CellClickedEventArgs(Cell cell) => Cell = cell;

    public Cell Cell { get; }
}

public class DataObjectCreationEventArgs : EventArgs
{
    public DataObjectCreationEventArgs(Type? objectType) => ObjectType = objectType;

    public Type? ObjectType { get; }

    /// <summary>The object a handler creates for a new row; null lets the grid create it.</summary>
    public object? NewObject { get; set; }
}

/// <summary>A column showing the text of the Key property.</summary>
public class TextColumn : DataGridTextColumn, Column
{
    private string? _key;

    public string? Key
    {
        get => _key;
        set
        {
            _key = value;
            Binding = value == null ? null : new Binding(value);
            Header ??= value;
        }
    }

    public string? HeaderText
    {
        get => Header as string;
        set => Header = value;
    }

    /// <summary>Style of the column's cells, written for CellControl.</summary>
    public new Style? CellStyle
    {
        get => CellControl.Unwrap(base.CellStyle);
        set => base.CellStyle = CellControl.ToCellStyle(value);
    }
}

/// <summary>A column showing the Key property as a check box.</summary>
public class CheckBoxColumn : DataGridCheckBoxColumn, Column
{
    private string? _key;

    public string? Key
    {
        get => _key;
        set
        {
            _key = value;
            Binding = value == null ? null : new Binding(value) { Mode = BindingMode.TwoWay };
            Header ??= value;
        }
    }

    public string? HeaderText
    {
        get => Header as string;
        set => Header = value;
    }

    /// <summary>Style of the column's cells, written for CellControl.</summary>
    public new Style? CellStyle
    {
        get => CellControl.Unwrap(base.CellStyle);
        set => base.CellStyle = CellControl.ToCellStyle(value);
    }
}
