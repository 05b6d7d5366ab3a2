/*
 * An ObservableCollection that adds or removes many items with one Reset notification. The single
 * private flag silences the per-item CollectionChanged events while a range operation runs.
 */
using System;
using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

namespace welvolor.dalnetix.Client.Win.Base.Services;
public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        private bool _suppressNotification;

        /// <summary>
        /// Only CollectionChanged is silenced. PropertyChanged for Count and the indexer is still
        /// raised for each item.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotification)
                base.OnCollectionChanged(e);
        }

        public void AddRange(IEnumerable<T> list)
        {
            if (list == null) throw new ArgumentNullException("list");

            _suppressNotification = true;

            // Add goes through InsertItem, whose CollectionChanged event is dropped by the
            // override while the flag is set.
            foreach (var item in list) Add(item);

            _suppressNotification = false;
            // One Reset tells listeners to reread the whole list. It is sent even when the range
            // was empty.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> list)
        {
            if (list == null) throw new ArgumentNullException("list");

            _suppressNotification = true;

            foreach (var item in list)
            {
                // Items not in the collection are skipped. A duplicate in the list removes one
                // more equal item each time it appears.
                var index = IndexOf(item);
                if (index >= 0)
                    RemoveItem(index);
            }

            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
