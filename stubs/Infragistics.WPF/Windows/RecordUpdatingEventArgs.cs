// Stand-in for Infragistics for WPF (Infragistics.Windows.DataPresenter.Events.RecordUpdatingEventArgs):
// raised before an edited record is committed; Action says whether the edit stands.
using System;

namespace Infragistics.Windows.DataPresenter.Events;

public class RecordUpdatingEventArgs : EventArgs
{
    public RecordUpdatingEventArgs(DataRecord record) => Record = record;

    public DataRecord Record { get; }

    public RecordUpdatingAction Action { get; set; } = RecordUpdatingAction.AcceptChanges;
}
