// Stand-in for Outlook's Items collection (Microsoft.Office.Interop.Outlook, not served): the items
// of a folder, numbered from 1 as in Outlook.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Items
    {
        private readonly List<object> _items = new();

        public int Count
        {
            get { lock (_items) return _items.Count; }
        }

        public object this[object index]
        {
            get { lock (_items) return _items[Convert.ToInt32(index) - 1]; }
        }

        internal void Add(object item)
        {
            lock (_items)
                if (!_items.Contains(item))
                    _items.Add(item);
        }

        internal void Remove(object item)
        {
            lock (_items)
                _items.Remove(item);
        }
    }
}
