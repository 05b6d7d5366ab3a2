// Stand-in for Infragistics.Win.UltraWinListView (Infragistics Windows Forms list view): items
// with values, sub-item columns, the selection and its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details, Icons }
    public enum SelectionType { Single }
    public enum CheckBoxStyle { None, CheckBox }

    /// <summary>A list of items with optional sub-item columns; the selection raises ItemSelectionChanged.</summary>
    public class UltraListView : Control, UltraControlBase
    {
        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
        }

        public string StyleSetName { get; set; }
        public UltraListViewItemsCollection Items { get; }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
        public List<UltraListViewSubItemColumn> SubItemColumns { get; } = new List<UltraListViewSubItemColumn>();
        public UltraListViewMainColumn MainColumn { get; } = new UltraListViewMainColumn();
        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();
        public UltraListViewDetailsSettings ViewSettingsDetails { get; } = new UltraListViewDetailsSettings();
        public UltraListViewListSettings ViewSettingsList { get; } = new UltraListViewListSettings();
        public UltraListViewItem ActiveItem { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraListViewStyle View { get; set; }

        public event ColumnResizedEventHandler ColumnResized;
        public event ItemDoubleClickEventHandler ItemDoubleClick;
        public event ItemSelectionChangedEventHandler ItemSelectionChanged;

        internal void OnSelectionChanged() =>
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));

        /// <summary>The item under the point; the stand-in lays out no items.</summary>
        public UltraListViewItem ItemFromPoint(Point point) => null;
        public UltraListViewItem ItemFromPoint(int x, int y, bool selectableAreaOnly) => null;
    }

    public class UltraListViewItem
    {
        public UltraListViewItem(object value) : this(value, null, null) { }

        public UltraListViewItem(object value, object[] subItemValues, object tag)
        {
            Value = value;
            SubItemValues = subItemValues;
            Tag = tag;
        }

        public string Key { get; set; }
        public object Value { get; set; }
        public object[] SubItemValues { get; }
        public object Tag { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraListView Control { get; internal set; }
        public int Index => Control?.Items.IndexOf(this) ?? -1;
        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly List<UltraListViewItem> _items = new List<UltraListViewItem>();
        private readonly UltraListView _owner;

        internal UltraListViewItemsCollection(UltraListView owner) { _owner = owner; }

        public int Count => _items.Count;
        public UltraListViewItem this[int index] => _items[index];
        /// <summary>The items as an array, in list order.</summary>
        public object[] All => _items.Cast<object>().ToArray();
        public int IndexOf(UltraListViewItem item) => _items.IndexOf(item);
        public bool Exists(string key) => _items.Any(i => i.Key == key);

        public UltraListViewItem Add(UltraListViewItem item)
        {
            item.Control = _owner;
            _items.Add(item);
            return item;
        }

        public UltraListViewItem Add(string key, object value) => Add(new UltraListViewItem(value) { Key = key });

        public void AddRange(UltraListViewItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        public void Insert(int index, UltraListViewItem item)
        {
            item.Control = _owner;
            _items.Insert(index, item);
        }

        public void Remove(UltraListViewItem item)
        {
            _items.Remove(item);
            if (_owner.SelectedItems.Contains(item)) _owner.SelectedItems.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
            _owner.SelectedItems.Clear();
        }

        public IEnumerator<UltraListViewItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly List<UltraListViewItem> _items = new List<UltraListViewItem>();
        private readonly UltraListView _owner;

        internal UltraListViewSelectedItemsCollection(UltraListView owner) { _owner = owner; }

        public int Count => _items.Count;
        public UltraListViewItem this[int index] => _items[index];
        /// <summary>The first selected item, or null when nothing is selected.</summary>
        public UltraListViewItem First => _items.Count > 0 ? _items[0] : null;
        public bool Contains(UltraListViewItem item) => _items.Contains(item);

        public void Add(UltraListViewItem item)
        {
            if (_items.Contains(item)) return;
            _items.Add(item);
            _owner.OnSelectionChanged();
        }

        public void Remove(UltraListViewItem item)
        {
            if (_items.Remove(item)) _owner.OnSelectionChanged();
        }

        public void Clear()
        {
            if (_items.Count == 0) return;
            _items.Clear();
            _owner.OnSelectionChanged();
        }

        public IEnumerator<UltraListViewItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewSubItemColumn
    {
        public UltraListViewSubItemColumn() { }
        public UltraListViewSubItemColumn(string key) { Key = key; }
        public string Key { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
        public DefaultableBoolean VisibleInDetailsView { get; set; }
    }

    public class UltraListViewMainColumn
    {
        public string Text { get; set; }
        public int Width { get; set; }
    }

    public class UltraListViewItemSettings
    {
        public SelectionType SelectionType { get; set; }
        public bool HotTracking { get; set; }
    }

    public class UltraListViewDetailsSettings
    {
        public bool SubItemColumnsVisibleByDefault { get; set; } = true;
        public CheckBoxStyle CheckBoxStyle { get; set; }
    }

    public class UltraListViewListSettings
    {
        public Size ImageSize { get; set; }
    }

    public class ItemDoubleClickEventArgs : EventArgs
    {
        public ItemDoubleClickEventArgs(UltraListViewItem item) { Item = item; }
        public UltraListViewItem Item { get; }
    }
    public delegate void ItemDoubleClickEventHandler(object sender, ItemDoubleClickEventArgs e);

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems) { SelectedItems = selectedItems; }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
    }
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ColumnResizedEventArgs : EventArgs
    {
    }
    public delegate void ColumnResizedEventHandler(object sender, ColumnResizedEventArgs e);
}
