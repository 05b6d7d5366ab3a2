// Stand-in for Infragistics.Win.UltraWinListView (Infragistics Windows Forms list view): items
// with values, sub-item columns, the selection and its events, shown and picked in a ListView.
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

    /// <summary>
    /// A list of items with optional sub-item columns, shown by the ListView it is (the main
    /// column's header in details view); the user's selection raises ItemSelectionChanged, a
    /// double-click on an item ItemDoubleClick.
    /// </summary>
    public class UltraListView : ListView, UltraControlBase
    {
        private UltraListViewStyle _view;
        /// <summary>Set while the stand-in itself selects ListView items, so no event is raised twice.</summary>
        internal bool Syncing;

        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
            base.View = System.Windows.Forms.View.Details;
            FullRowSelect = true;
            HideSelection = false;
        }

        /// <summary>
        /// StyleSetName and the Appearance objects here and on items are kept but never applied to
        /// what is drawn in this stub.
        /// </summary>
        public string StyleSetName { get; set; }
        public new UltraListViewItemsCollection Items { get; }
        public new UltraListViewSelectedItemsCollection SelectedItems { get; }
        public List<UltraListViewSubItemColumn> SubItemColumns { get; } = new List<UltraListViewSubItemColumn>();
        public UltraListViewMainColumn MainColumn { get; } = new UltraListViewMainColumn();
        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();
        public UltraListViewDetailsSettings ViewSettingsDetails { get; } = new UltraListViewDetailsSettings();
        public UltraListViewListSettings ViewSettingsList { get; } = new UltraListViewListSettings();
        /// <summary>
        /// Setting ActiveItem from code neither focuses nor scrolls to the item in this stub,
        /// unlike Infragistics; only a user selection change sets it from the focused ListView
        /// item.
        /// </summary>
        public UltraListViewItem ActiveItem { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();

        public new UltraListViewStyle View
        {
            get => _view;
            set
            {
                _view = value;
                base.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : System.Windows.Forms.View.LargeIcon;
            }
        }

        public event ColumnResizedEventHandler ColumnResized;
        public event ItemDoubleClickEventHandler ItemDoubleClick;
        public new event ItemSelectionChangedEventHandler ItemSelectionChanged;

        internal void OnSelectionChanged() =>
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));

        /// <summary>The item shown under the point, or null.</summary>
        public UltraListViewItem ItemFromPoint(Point point) => GetItemAt(point.X, point.Y)?.Tag as UltraListViewItem;
        /// <summary>
        /// selectableAreaOnly is ignored in this stub.
        /// </summary>
        public UltraListViewItem ItemFromPoint(int x, int y, bool selectableAreaOnly) => GetItemAt(x, y)?.Tag as UltraListViewItem;

        /// <summary>Details view shows one column, the main column's header.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Only the main column is ever added, so sub-item columns are not shown in details
            // view in this stub, whatever SubItemColumnsVisibleByDefault or a column's
            // VisibleInDetailsView says, unlike Infragistics.
            if (Columns.Count == 0) Columns.Add(MainColumn.Text ?? string.Empty, MainColumn.Width > 0 ? MainColumn.Width : Math.Max(ClientSize.Width - 4, 60));
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (e.ColumnIndex == 0) MainColumn.Width = Columns[0].Width;
            ColumnResized?.Invoke(this, new ColumnResizedEventArgs());
        }

        /// <summary>The user's selection becomes the items' selection.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (Syncing) return;
            ActiveItem = FocusedItem?.Tag as UltraListViewItem;
            SelectedItems.Set(base.SelectedItems.Cast<ListViewItem>().Select(i => (UltraListViewItem)i.Tag));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (ItemFromPoint(e.Location) is UltraListViewItem item) ItemDoubleClick?.Invoke(this, new ItemDoubleClickEventArgs(item));
        }
    }

    public class UltraListViewItem
    {
        private object _value;

        public UltraListViewItem(object value) : this(value, null, null) { }

        /// <summary>
        /// subItemValues is dropped in this stub, so the item carries no sub-item values, unlike
        /// Infragistics, which fills the item's sub-items from them.
        /// </summary>
        public UltraListViewItem(object value, object[] subItemValues, object tag)
        {
            Shown = new ListViewItem { Tag = this };
            Value = value;
            Tag = tag;
        }

        /// <summary>The ListViewItem that shows this item.</summary>
        internal ListViewItem Shown { get; }
        public string Key { get; set; }

        public object Value
        {
            get => _value;
            set { _value = value; Shown.Text = value?.ToString() ?? string.Empty; }
        }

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

        private ListView.ListViewItemCollection Shown => ((ListView)_owner).Items;

        public UltraListViewItem Add(UltraListViewItem item)
        {
            item.Control = _owner;
            _items.Add(item);
            Shown.Add(item.Shown);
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
            Shown.Insert(index, item.Shown);
        }

        public void Remove(UltraListViewItem item)
        {
            _items.Remove(item);
            Shown.Remove(item.Shown);
            if (_owner.SelectedItems.Contains(item)) _owner.SelectedItems.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
            Shown.Clear();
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
            Show();
            _owner.OnSelectionChanged();
        }

        public void Remove(UltraListViewItem item)
        {
            if (!_items.Remove(item)) return;
            Show();
            _owner.OnSelectionChanged();
        }

        public void Clear()
        {
            if (_items.Count == 0) return;
            _items.Clear();
            Show();
            _owner.OnSelectionChanged();
        }

        /// <summary>Takes the selection the user made in the ListView.</summary>
        internal void Set(IEnumerable<UltraListViewItem> items)
        {
            var selected = items.ToList();
            if (selected.SequenceEqual(_items)) return;
            _items.Clear();
            _items.AddRange(selected);
            _owner.OnSelectionChanged();
        }

        /// <summary>Marks the selected items, and only them, selected in the ListView.</summary>
        private void Show()
        {
            _owner.Syncing = true;
            try
            {
                foreach (var item in _owner.Items) item.Shown.Selected = _items.Contains(item);
            }
            finally { _owner.Syncing = false; }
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
        /// <summary>
        /// SelectionType and HotTracking have no effect in this stub; the ListView keeps its own
        /// multi-select default, so Single does not limit the user to one item as it does in
        /// Infragistics.
        /// </summary>
        public SelectionType SelectionType { get; set; }
        public bool HotTracking { get; set; }
    }

    public class UltraListViewDetailsSettings
    {
        public bool SubItemColumnsVisibleByDefault { get; set; } = true;
        /// <summary>
        /// CheckBoxStyle shows no check boxes in this stub.
        /// </summary>
        public CheckBoxStyle CheckBoxStyle { get; set; }
    }

    public class UltraListViewListSettings
    {
        /// <summary>
        /// ImageSize has no effect in this stub.
        /// </summary>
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
