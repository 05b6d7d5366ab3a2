// Stand-in for Infragistics for WPF (Infragistics.Windows.DataPresenter.Events): event arguments of
// a XamDataGrid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Windows.DataPresenter.Events;

public class RecordAddedEventArgs : EventArgs
{
    public RecordAddedEventArgs(DataRecord record) => Record = record;

    public DataRecord Record { get; }
}

public class RecordUpdatedEventArgs : EventArgs
{
    public RecordUpdatedEventArgs(DataRecord record) => Record = record;

    public DataRecord Record { get; }
}

public class RecordActivatedEventArgs : EventArgs
{
    public RecordActivatedEventArgs(Record? record) => Record = record;

    public Record? Record { get; }
}

public class RecordsDeletingEventArgs : EventArgs
{
    public RecordsDeletingEventArgs(IList<DataRecord> records) =>
        Records = new ReadOnlyCollection<DataRecord>(records);

    public ReadOnlyCollection<DataRecord> Records { get; }

    /// <summary>Whether the grid asks the user to confirm the deletion.</summary>
    public bool DisplayPromptMessage { get; set; } = true;

    public bool Cancel { get; set; }
}

/// <summary>
/// This stub's args carry nothing, whereas the library's say which kind of item (records, cells or
/// fields) had its selection changed.
/// </summary>
public class SelectedItemsChangedEventArgs : EventArgs
{
    public SelectedItemsChangedEventArgs()
    {
    }
}

public class RecordsDeletedEventArgs : EventArgs
{
}
