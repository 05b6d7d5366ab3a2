// Stand-in for Infragistics for WPF (Infragistics.Windows.DataPresenter.XamDataGrid): a data grid
// over DataSource whose columns are the fields of its first field layout (generated from the items'
// properties unless AutoGenerateFields is off), exposing the items as records and raising the
// record events the screens handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter;

public class XamDataGrid : DataGrid
{
    public static readonly DependencyProperty DataSourceProperty =
        DependencyProperty.Register(nameof(DataSource), typeof(IEnumerable), typeof(XamDataGrid),
            new PropertyMetadata(null, (d, e) => ((XamDataGrid)d).ItemsSource = (IEnumerable?)e.NewValue));

    private FieldLayoutSettings _fieldLayoutSettings = new();
    private FieldSettings _fieldSettings = new();
    private bool _fieldsGenerated;
    private bool _addingNew;

    public XamDataGrid()
    {
        AutoGenerateColumns = false;
        FieldLayouts.CollectionChanged += (_, _) => HookFields();
        _fieldLayoutSettings.PropertyChanged += Settings_PropertyChanged;
        _fieldSettings.PropertyChanged += Settings_PropertyChanged;
        ApplySettings();
        CommandManager.AddPreviewExecutedHandler(this, PreviewCommandExecuted);
        AddHandler(CommandManager.ExecutedEvent, new ExecutedRoutedEventHandler(CommandExecuted), true);
    }

    public event EventHandler<RecordAddedEventArgs>? RecordAdded;
    public event EventHandler<RecordUpdatedEventArgs>? RecordUpdated;
    public event EventHandler<RecordsDeletingEventArgs>? RecordsDeleting;
    public event EventHandler<RecordsDeletedEventArgs>? RecordsDeleted;
    public event EventHandler<RecordUpdatingEventArgs>? RecordUpdating;
    public event EventHandler<RecordActivatedEventArgs>? RecordActivated;
    public event EventHandler<SelectedItemsChangedEventArgs>? SelectedItemsChanged;

    public IEnumerable? DataSource
    {
        get => (IEnumerable?)GetValue(DataSourceProperty);
        set => SetValue(DataSourceProperty, value);
    }

    public FieldLayoutCollection FieldLayouts { get; } = new();

    public FieldLayoutSettings FieldLayoutSettings
    {
        get => _fieldLayoutSettings;
        set
        {
            _fieldLayoutSettings.PropertyChanged -= Settings_PropertyChanged;
            _fieldLayoutSettings = value ?? new FieldLayoutSettings();
            _fieldLayoutSettings.PropertyChanged += Settings_PropertyChanged;
            ApplySettings();
        }
    }

    public FieldSettings FieldSettings
    {
        get => _fieldSettings;
        set
        {
            _fieldSettings.PropertyChanged -= Settings_PropertyChanged;
            _fieldSettings = value ?? new FieldSettings();
            _fieldSettings.PropertyChanged += Settings_PropertyChanged;
            ApplySettings();
        }
    }

    /// <summary>One record for each item the grid shows, in display order.</summary>
    public RecordCollection Records =>
        new(Items.Cast<object>().Where(i => i != CollectionView.NewItemPlaceholder).Select(i => (Record)new DataRecord(this, i)).ToList());

    /// <summary>
    /// This stub builds a new DataRecord on each read, equal to earlier ones only through Equals
    /// (same grid, same data item), whereas the library keeps one record object per item, so
    /// records must not be compared by reference.
    /// </summary>
    public Record? ActiveRecord => CurrentItem is { } item && item != CollectionView.NewItemPlaceholder ? new DataRecord(this, item) : null;

    public object? ActiveDataItem => ActiveRecord is DataRecord r ? r.DataItem : null;

    /// <summary>The fields cells are read through: those of the first layout, else the item's own.</summary>
    internal IEnumerable<Field> CurrentFields(object item) =>
        FieldLayouts.Count > 0 ? FieldLayouts[0].Fields : GenerateFields(item);

    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        base.OnItemsSourceChanged(oldValue, newValue);

        if (FieldLayoutSettings.AutoGenerateFields && (FieldLayouts.Count == 0 || _fieldsGenerated))
        {
            var first = newValue?.Cast<object>().FirstOrDefault();
            var layout = new FieldLayout();
            foreach (var field in GenerateFields(first, newValue))
            {
                layout.Fields.Add(field);
            }

            FieldLayouts.Clear();
            FieldLayouts.Add(layout);
            _fieldsGenerated = true;
        }

        BuildColumns();
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        SelectedItemsChanged?.Invoke(this, new SelectedItemsChangedEventArgs());
    }

    protected override void OnCurrentCellChanged(EventArgs e)
    {
        base.OnCurrentCellChanged(e);
        RecordActivated?.Invoke(this, new RecordActivatedEventArgs(ActiveRecord));
    }

    protected override void OnAddingNewItem(AddingNewItemEventArgs e)
    {
        base.OnAddingNewItem(e);
        _addingNew = true;
    }

    protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
    {
        base.OnRowEditEnding(e);
        if (e.Cancel || e.EditAction != DataGridEditAction.Commit)
        {
            _addingNew = false;
            return;
        }

        var record = new DataRecord(this, e.Row.Item);
        var added = _addingNew;

        if (!added && RecordUpdating != null)
        {
            // An edit of an existing record may be refused: kept in the row, or thrown away.
            var updating = new RecordUpdatingEventArgs(record);
            RecordUpdating(this, updating);
            if (updating.Action != RecordUpdatingAction.AcceptChanges)
            {
                e.Cancel = true;
                if (updating.Action == RecordUpdatingAction.CancelUpdateDiscardChanges)
                {
                    Dispatcher.BeginInvoke(new Action(() => CancelEdit(DataGridEditingUnit.Row)));
                }

                return;
            }
        }

        _addingNew = false;

        // The item is committed to the source only after this event, so the record events follow
        // on the dispatcher.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            if (added)
            {
                RecordAdded?.Invoke(this, new RecordAddedEventArgs(record));
            }
            else
            {
                RecordUpdated?.Invoke(this, new RecordUpdatedEventArgs(record));
            }
        }));
    }

    private void PreviewCommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.Command != DeleteCommand)
        {
            return;
        }

        var records = SelectedItems.Cast<object>().Where(i => i != CollectionView.NewItemPlaceholder)
            .Select(i => new DataRecord(this, i)).ToList();
        var args = new RecordsDeletingEventArgs(records);
        RecordsDeleting?.Invoke(this, args);

        if (args.Cancel || (args.DisplayPromptMessage &&
            MessageBox.Show($"Delete {records.Count} record(s)?", Window.GetWindow(this)?.Title ?? string.Empty, MessageBoxButton.YesNo) != MessageBoxResult.Yes))
        {
            e.Handled = true;
        }
    }

    private void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.Command == DeleteCommand)
        {
            RecordsDeleted?.Invoke(this, new RecordsDeletedEventArgs());
        }
    }

    private void HookFields()
    {
        foreach (var layout in FieldLayouts)
        {
            layout.Fields.CollectionChanged -= Fields_CollectionChanged;
            layout.Fields.CollectionChanged += Fields_CollectionChanged;
        }

        BuildColumns();
    }

    private void Fields_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => BuildColumns();

    private void BuildColumns()
    {
        Columns.Clear();
        if (FieldLayouts.Count == 0)
        {
            return;
        }

        // This stub uses only the first field layout for every item, whereas the library matches a
        // layout to each item's type.
        foreach (var field in FieldLayouts[0].Fields)
        {
            // This stub shows each field as a plain text column whatever its data type, whereas
            // the library picks an editor per type, such as a check editor for a bool.
            var column = new DataGridTextColumn
            {
                Header = field.Label ?? field.Name,
                Binding = new Binding(ItemsSource is DataView ? $"[{field.Name}]" : field.Name),
            };
            // This stub binds only Visibility, so a later change to a field's Label or Name leaves
            // the column as it was until the columns are rebuilt.
            BindingOperations.SetBinding(column, DataGridColumn.VisibilityProperty, new Binding(nameof(Field.Visibility)) { Source = field });
            Columns.Add(column);
        }
    }

    private void Settings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        ApplySettings();
        if (e.PropertyName == nameof(FieldLayoutSettings.AutoGenerateFields))
        {
            OnItemsSourceChanged(ItemsSource, ItemsSource);
        }
    }

    private void ApplySettings()
    {
        CanUserAddRows = FieldLayoutSettings.AllowAddNew;
        CanUserDeleteRows = FieldLayoutSettings.AllowDelete;
        IsReadOnly = !FieldSettings.AllowEdit;
    }

    private static IEnumerable<Field> GenerateFields(object? item, IEnumerable? source = null)
    {
        if (source is DataView view)
        {
            return view.Table!.Columns.Cast<DataColumn>().Select(c => new Field(c.ColumnName, c.Caption));
        }

        if (item is DataRowView row)
        {
            return row.Row.Table.Columns.Cast<DataColumn>().Select(c => new Field(c.ColumnName, c.Caption));
        }

        if (item == null)
        {
            return Enumerable.Empty<Field>();
        }

        return TypeDescriptor.GetProperties(item).Cast<PropertyDescriptor>()
            .Where(p => p.IsBrowsable)
            .Select(p => new Field(p.Name, p.DisplayName));
    }
}
