/*
 * Keeps a PropertyChanged handler on each non-null item while it is in the collection and passes
 * every item's property change on through ItemChanged. Items given to the constructor are hooked
 * there, later adds, removals and replacements in OnCollectionChanged, and Clear unhooks all items
 * before emptying.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace dalnetix.Client.Win.Base.UIControls
{
    /// <summary>
    /// An observable collection that also tells when a property of one of its items changes
    /// (ItemChanged, the item as sender), besides adding, removing and replacing items.
    /// </summary>
    public class ItemsChangeObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler ItemChanged;

        public ItemsChangeObservableCollection()
        {
        }

        public ItemsChangeObservableCollection(IEnumerable<T> items) : base(items)
        {
            // The base constructor copies the items without raising a change event, so they must
            // be hooked here.
            foreach (var item in this)
                Subscribe(item);
        }

        public void ForEach(Action<T> action)
        {
            foreach (var item in this)
                action(item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Old items are unhooked before new ones are hooked, so replacing an item with itself
            // leaves it hooked exactly once.
            if (e.OldItems != null)
                foreach (T item in e.OldItems)
                    Unsubscribe(item);
            if (e.NewItems != null)
                foreach (T item in e.NewItems)
                    Subscribe(item);
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// A clear is reported as a reset with no old items, so the handlers must be removed here
        /// while the items are still present.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
                Unsubscribe(item);
            base.ClearItems();
        }

        private void Subscribe(T item)
        {
            // Null items may be stored but are never hooked.
            if (item != null)
                item.PropertyChanged += Item_PropertyChanged;
        }

        private void Unsubscribe(T item)
        {
            if (item != null)
                item.PropertyChanged -= Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemChanged?.Invoke(sender, e);
        }
    }
}
