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

    public class UltraListView : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraListViewItem
    {
    }

    public class UltraListViewSubItemColumn
    {
    }

    public class UltraListViewSelectedItemsCollection
    {
    }

    public class ItemDoubleClickEventArgs : EventArgs
    {
        public ItemDoubleClickEventArgs(UltraListViewItem item) { Item = item; }
        public UltraListViewItem Item { get; }
    }
    public delegate void ItemDoubleClickEventHandler(object sender, ItemDoubleClickEventArgs e);

    public class ItemSelectionChangedEventArgs : EventArgs
    {
    }
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ColumnResizedEventArgs : EventArgs
    {
    }
    public delegate void ColumnResizedEventHandler(object sender, ColumnResizedEventArgs e);
}
