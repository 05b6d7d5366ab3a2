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
    public enum SelectType { Default, Single, Extended }
    public enum ShowExpansionIndicator { Default, CheckOnDisplay }

    /// <summary>A tree of keyed nodes; selecting a node raises AfterSelect.</summary>
    public class UltraTree : Control, UltraControlBase, ISupportInitialize
    {
        private UltraTreeNode _activeNode;
        private int _updating;

        public UltraTree() { Nodes = new TreeNodesCollection(this, null); }

        public string StyleSetName { get; set; }
        public TreeNodesCollection Nodes { get; }
        public SelectedNodesCollection SelectedNodes { get; } = new SelectedNodesCollection();
        public Override Override { get; set; } = new Override();
        public UltraTreeNode TopNode { get; set; }
        public bool HideSelection { get; set; }
        public ImageList ImageList { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public bool ShowLines { get; set; } = true;
        public bool ShowRootLines { get; set; } = true;

        public event AfterNodeSelectEventHandler AfterSelect;
        public event BeforeNodeChangedEventHandler BeforeExpand;
        /// <summary>Raised when a node's check state changes.</summary>
        public event AfterNodeChangedEventHandler AfterCheck;

        public UltraTreeNode ActiveNode
        {
            get => _activeNode;
            set
            {
                _activeNode = value;
                SelectedNodes.Clear();
                if (value != null) SelectedNodes.Add(value);
                if (_updating == 0) AfterSelect?.Invoke(this, new SelectEventArgs(SelectedNodes));
            }
        }

        public UltraTreeNode GetNodeByKey(string key) => Find(Nodes, key);

        private static UltraTreeNode Find(TreeNodesCollection nodes, string key)
        {
            foreach (var node in nodes)
            {
                if (node.Key == key) return node;
                var found = Find(node.Nodes, key);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The node under the point; the stand-in lays out no nodes.</summary>
        public UltraTreeNode GetNodeFromPoint(Point point) => null;

        public void ExpandAll()
        {
            foreach (var node in Nodes) node.ExpandAll();
        }

        internal bool OnBeforeExpand(UltraTreeNode node)
        {
            var args = new CancelableNodeEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void OnAfterCheck(UltraTreeNode node) => AfterCheck?.Invoke(this, new NodeEventArgs(node));

        public void BeginUpdate() => _updating++;
        public void EndUpdate() => _updating = Math.Max(0, _updating - 1);

        /// <summary>Orders the nodes of every level by their collection's SortComparer (the root's, when a level has none).</summary>
        public void RefreshSort() => Nodes.Sort(Nodes.Override.SortComparer);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraTreeNode
    {
        private bool _expanded;

        public UltraTreeNode() : this(null, null) { }
        public UltraTreeNode(string key, string text)
        {
            Key = key;
            Text = text;
            Nodes = new TreeNodesCollection(null, this);
        }

        public string Key { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selected { get; set; }
        private CheckState _checkedState;
        public CheckState CheckedState
        {
            get => _checkedState;
            set
            {
                if (_checkedState == value) return;
                _checkedState = value;
                Control?.OnAfterCheck(this);
            }
        }
        public UltraTreeNode Parent { get; internal set; }
        public UltraTree Control { get; internal set; }
        public TreeNodesCollection Nodes { get; }
        public bool HasNodes => Nodes.Count > 0;
        public List<object> LeftImages { get; } = new List<object>();
        public Override Override { get; } = new Override();

        /// <summary>Expanding asks the tree first (BeforeExpand may cancel it).</summary>
        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (value && !_expanded && Control != null && !Control.OnBeforeExpand(this)) return;
                _expanded = value;
            }
        }

        internal void ExpandAll()
        {
            Expanded = true;
            foreach (var node in Nodes) node.ExpandAll();
        }

        /// <summary>Moves the node into another node collection.</summary>
        public void Reposition(TreeNodesCollection nodes)
        {
            (Parent?.Nodes ?? Control?.Nodes)?.Remove(this);
            nodes.Add(this);
        }

        public void BringIntoView(bool expandParents)
        {
            if (!expandParents) return;
            for (var p = Parent; p != null; p = p.Parent) p.Expanded = true;
        }
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> _items = new List<UltraTreeNode>();
        private readonly UltraTree _tree;
        private readonly UltraTreeNode _parent;

        internal TreeNodesCollection(UltraTree tree, UltraTreeNode parent) { _tree = tree; _parent = parent; }

        public int Count => _items.Count;
        public UltraTreeNode this[int index] => _items[index];
        public Override Override { get; } = new Override();

        internal void Sort(IComparer inherited)
        {
            var comparer = Override.SortComparer ?? inherited;
            if (comparer != null) _items.Sort((a, b) => comparer.Compare(a, b));
            foreach (var node in _items) node.Nodes.Sort(comparer);
        }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            node.Parent = _parent;
            node.Control = _tree ?? _parent?.Control;
            _items.Add(node);
            return node;
        }

        public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (var node in nodes) Add(node);
        }

        public void Remove(UltraTreeNode node) => _items.Remove(node);
        public void Clear() => _items.Clear();
        public IEnumerator<UltraTreeNode> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedNodesCollection : List<UltraTreeNode>
    {
    }

    /// <summary>Settings for a tree or a node that override the tree's defaults.</summary>
    public class Override
    {
        public SelectType SelectionType { get; set; }
        public ShowExpansionIndicator ShowExpansionIndicator { get; set; }
        public Appearance NodeAppearance { get; set; } = new Appearance();
        public Appearance ExpandedNodeAppearance { get; set; } = new Appearance();
        public IComparer SortComparer { get; set; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
}
