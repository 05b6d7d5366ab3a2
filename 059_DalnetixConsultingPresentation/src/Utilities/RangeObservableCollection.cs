/*
 * An ObservableCollection that can add many items at once and report them with one Reset
 * notification instead of one per item.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;



namespace Dalnetix.Consulting.Presentation.Utilities
{
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// While true, collection-change events are dropped; Count and indexer property
        /// notifications still fire for each item.
        /// </summary>
        private bool suppressNotification = false;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!suppressNotification)
            {
                base.OnCollectionChanged(e);
            }
        }

        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            suppressNotification = true;

            foreach (T item in list)
            {
                Add(item);
            }
            suppressNotification = false;

            // For example, adding three items raises one Reset instead of three Add events; an
            // empty list still raises a Reset.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
