// Stand-in for Infragistics.Win.ValueList / ValueListItem (Infragistics Windows Forms): a list of
// value/display-text pairs that editors and grid columns pick from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum ValueListDisplayStyle { Default, DisplayText }

    public class ValueListItem
    {
        private Appearance _appearance;

        public ValueListItem() { }
        public ValueListItem(object dataValue) { DataValue = dataValue; }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public object Tag { get; set; }
        public object ListObject { get; set; }
        public CheckState CheckState { get; set; }
        public Appearance Appearance => _appearance ??= new Appearance();

        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? string.Empty;
    }

    /// <summary>The items of a value list or combo editor, in order.</summary>
    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> _items = new List<ValueListItem>();

        public int Count => _items.Count;
        public ValueListItem this[int index] => _items[index];
        public IEnumerable All => _items;

        public ValueListItem Add(object dataValue) => Add(dataValue, null);

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            _items.Add(item);
            return item;
        }

        /// <summary>Adds the item; returns its index.</summary>
        public int Add(ValueListItem item) { _items.Add(item); return _items.Count - 1; }
        public void AddRange(IEnumerable<ValueListItem> items) => _items.AddRange(items);
        public void Insert(int index, ValueListItem item) => _items.Insert(index, item);
        public ValueListItem Insert(int index, object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            _items.Insert(index, item);
            return item;
        }
        public void Remove(ValueListItem item) => _items.Remove(item);
        public void RemoveAt(int index) => _items.RemoveAt(index);
        public void Clear() => _items.Clear();
        public int IndexOf(ValueListItem item) => _items.IndexOf(item);
        public bool Contains(ValueListItem item) => _items.Contains(item);
        public ValueListItemEnumerator GetEnumerator() => new ValueListItemEnumerator(_items);
        IEnumerator<ValueListItem> IEnumerable<ValueListItem>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Walks the items of a value list in order.</summary>
    public sealed class ValueListItemEnumerator : IEnumerator<ValueListItem>
    {
        private readonly List<ValueListItem> _items;
        private int _index = -1;

        internal ValueListItemEnumerator(List<ValueListItem> items) { _items = items; }

        public ValueListItem Current => _index >= 0 && _index < _items.Count ? _items[_index] : null;
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++_index < _items.Count;
        public void Reset() => _index = -1;
        public void Dispose() { }
    }

    /// <summary>What a grid column or cell picks its values from (a value list or a drop-down grid).</summary>
    public interface IValueList
    {
        int SelectedItemIndex { get; set; }
        int ItemCount { get; }
        object GetValue(int index);
        string GetText(int index);
    }

    public class ValueList : IValueList
    {
        public ValueList() { }
        public ValueList(int key) { Key = key.ToString(); }

        public string Key { get; set; }
        public ValueListDisplayStyle DisplayStyle { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public int SelectedItemIndex { get; set; } = -1;

        public int SelectedIndex
        {
            get => SelectedItemIndex;
            set => SelectedItemIndex = value;
        }

        public ValueListItem SelectedItem
        {
            get => SelectedItemIndex >= 0 && SelectedItemIndex < ValueListItems.Count ? ValueListItems[SelectedItemIndex] : null;
            set => SelectedItemIndex = value == null ? -1 : ValueListItems.IndexOf(value);
        }

        public ValueListItem FindByDataValue(object dataValue) =>
            ValueListItems.FirstOrDefault(i => Equals(i.DataValue, dataValue));

        public int ItemCount => ValueListItems.Count;

        public string GetText(int index) => index >= 0 && index < ValueListItems.Count ? ValueListItems[index].DisplayText : null;

        public object GetValue(int index) => index >= 0 && index < ValueListItems.Count ? ValueListItems[index].DataValue : null;

        /// <summary>
        /// Does nothing in this stub. Infragistics' ValueList uses this call to bring its items
        /// back in step with the data it is bound to. Here the items are only those added through
        /// ValueListItems, so the call changes nothing.
        /// </summary>
        public void ReSyncContents() { }
    }
}
