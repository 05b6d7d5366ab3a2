// Stand-in for Infragistics for WPF (Infragistics.Collections): an observable collection that can
// take a range of items with one reset notification.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections;

public class ObservableCollectionExtended<T> : ObservableCollection<T>
{
    public ObservableCollectionExtended()
    {
    }

    public ObservableCollectionExtended(IEnumerable<T> items) : base(items)
    {
    }

    public void AddRange(IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            Items.Add(item);
        }

        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
