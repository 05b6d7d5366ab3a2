// Stand-in for Infragistics.Win.UltraWinTree (Infragistics Windows Forms tree): nodes with keys,
// texts, tags and children, the selection and its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum SelectType { Default, Single }
    public enum ShowExpansionIndicator { Default, CheckOnDisplay }

    public class UltraTree : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }

    public class UltraTreeNode
    {
        public UltraTreeNode() { }
        public UltraTreeNode(string key, string text) { Key = key; Text = text; }
        public string Key { get; set; }
        public string Text { get; set; }
    }

    public class Override
    {
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }

    public class SelectEventArgs : EventArgs
    {
    }
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
}
