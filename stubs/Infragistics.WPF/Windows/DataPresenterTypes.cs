// Stand-in for Infragistics for WPF (Infragistics.Windows.DataPresenter): the field layouts, fields,
// records and cells of a XamDataGrid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter;

/// <summary>A column of a field layout: the item property Name shown under Label.</summary>
public class Field : INotifyPropertyChanged
{
    private System.Windows.Visibility _visibility = System.Windows.Visibility.Visible;

    public Field()
    {
    }

    public Field(string name, object label)
    {
        Name = name;
        Label = label;
    }

    public string? Name { get; set; }
    public object? Label { get; set; }
    public int ColumnSpan { get; set; } = 1;
    public int RowSpan { get; set; } = 1;

    /// <summary>Whether the field's column is shown.</summary>
    public System.Windows.Visibility Visibility
    {
        get => _visibility;
        set { _visibility = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Visibility))); }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}

public class FieldCollection : ObservableCollection<Field>
{
    /// <summary>The field of the given name.</summary>
    public Field this[string name] =>
        this.FirstOrDefault(f => f.Name == name) ?? throw new ArgumentException($"No field '{name}'.", nameof(name));
}

public class FieldLayout
{
    public FieldCollection Fields { get; } = new();
}

public class FieldLayoutCollection : ObservableCollection<FieldLayout>
{
}

public class FieldLayoutSettings : INotifyPropertyChanged
{
    private bool _allowAddNew;
    private bool _allowDelete;
    private bool _autoGenerateFields = true;

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool AllowAddNew
    {
        get => _allowAddNew;
        set { _allowAddNew = value; Changed(nameof(AllowAddNew)); }
    }

    public bool AllowDelete
    {
        get => _allowDelete;
        set { _allowDelete = value; Changed(nameof(AllowDelete)); }
    }

    public bool AutoGenerateFields
    {
        get => _autoGenerateFields;
        set { _autoGenerateFields = value; Changed(nameof(AutoGenerateFields)); }
    }

    private void Changed(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

public class FieldSettings : INotifyPropertyChanged
{
    private bool _allowEdit = true;

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool AllowEdit
    {
        get => _allowEdit;
        set { _allowEdit = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllowEdit))); }
    }
}

public abstract class Record
{
    protected Record(XamDataGrid dataPresenter) => DataPresenter = dataPresenter;

    public XamDataGrid DataPresenter { get; }
}

/// <summary>A record that stands for one item of the grid's data source.</summary>
public class DataRecord : Record
{
    internal DataRecord(XamDataGrid dataPresenter, object dataItem) : base(dataPresenter)
    {
        DataItem = dataItem;
        Cells = new CellCollection(this);
    }

    public object DataItem { get; }
    public CellCollection Cells { get; }

    public override bool Equals(object? obj) => obj is DataRecord r && ReferenceEquals(r.DataPresenter, DataPresenter) && Equals(r.DataItem, DataItem);

    public override int GetHashCode() => DataItem?.GetHashCode() ?? 0;
}

/// <summary>A record that groups other records; this stand-in grid does not group, so it makes none.</summary>
public class GroupByRecord : Record
{
    internal GroupByRecord(XamDataGrid dataPresenter, IList<Record> childRecords) : base(dataPresenter) =>
        ChildRecords = new RecordCollection(childRecords);

    public RecordCollection ChildRecords { get; }
}

/// <summary>The cells of a record: one per field of the grid, read from the data item.</summary>
public class CellCollection : IEnumerable<Cell>
{
    private readonly DataRecord _record;

    internal CellCollection(DataRecord record) => _record = record;

    public Cell this[string fieldName] =>
        this.FirstOrDefault(c => c.Field.Name == fieldName) ?? throw new ArgumentException($"No field '{fieldName}'.", nameof(fieldName));

    public IEnumerator<Cell> GetEnumerator() =>
        _record.DataPresenter.CurrentFields(_record.DataItem).Select(f => new Cell(_record, f)).GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Cell
{
    internal Cell(DataRecord record, Field field)
    {
        Record = record;
        Field = field;
    }

    public DataRecord Record { get; }
    public Field Field { get; }

    public object? Value
    {
        get => Read(Record.DataItem, Field.Name);
        set => Write(Record.DataItem, Field.Name, value);
    }

    /// <summary>The value as shown: the text of the value, null for no value.</summary>
    public object? ConvertedValue => Value is null or DBNull ? null : Value is IFormattable f ? f.ToString(null, null) : Value.ToString();

    private static object? Read(object item, string? name)
    {
        if (name == null)
        {
            return null;
        }

        if (item is System.Data.DataRowView row)
        {
            return row.Row.Table.Columns.Contains(name) ? row[name] : null;
        }

        return TypeDescriptor.GetProperties(item).Find(name, true)?.GetValue(item);
    }

    private static void Write(object item, string? name, object? value)
    {
        if (name == null)
        {
            return;
        }

        if (item is System.Data.DataRowView row)
        {
            row[name] = value ?? DBNull.Value;
            return;
        }

        TypeDescriptor.GetProperties(item).Find(name, true)?.SetValue(item, value);
    }
}

public class RecordCollection : ReadOnlyCollection<Record>
{
    internal RecordCollection(IList<Record> records) : base(records)
    {
    }
}

/// <summary>The row element of a XamDataGrid.</summary>
public class DataRecordPresenter : DataGridRow
{
}

/// <summary>What the grid does with an edited record: commit it, or cancel keeping or dropping the edits.</summary>
public enum RecordUpdatingAction
{
    AcceptChanges,
    CancelUpdateRetainChanges,
    CancelUpdateDiscardChanges
}
