// Stand-in for Infragistics.Win.UltraWinTree (Infragistics Windows Forms tree): nodes with keys,
// texts, tags and children, the selection and its events, shown and picked in a TreeView.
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

    /// <summary>
    /// A tree of keyed nodes, shown by the TreeView it is: each node shows as a TreeNode (children,
    /// text, expansion, check box once a check state is set); selecting a node raises AfterSelect,
    /// opening one BeforeExpand, ticking one AfterCheck.
    /// </summary>
    public class UltraTree : TreeView, UltraControlBase, ISupportInitialize
    {
        private UltraTreeNode _activeNode;
        private int _updating;
        /// <summary>Set while the stand-in itself expands or selects a TreeNode, so no event is raised twice.</summary>
        internal bool Syncing;

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(this, null);
            HideSelection = false;
        }

        public string StyleSetName { get; set; }
        public new TreeNodesCollection Nodes { get; }
        public SelectedNodesCollection SelectedNodes { get; } = new SelectedNodesCollection();
        public Override Override { get; set; } = new Override();
        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>The first node shown at the top of the tree; setting it scrolls there.</summary>
        public new UltraTreeNode TopNode
        {
            get => base.TopNode?.Tag as UltraTreeNode;
            set { if (value?.Shown.TreeView == this) base.TopNode = value.Shown; }
        }

        public new event AfterNodeSelectEventHandler AfterSelect;
        public new event BeforeNodeChangedEventHandler BeforeExpand;
        /// <summary>Raised when a node's check state changes.</summary>
        public new event AfterNodeChangedEventHandler AfterCheck;

        public UltraTreeNode ActiveNode
        {
            get => _activeNode;
            set
            {
                _activeNode = value;
                SelectedNodes.Clear();
                if (value != null) SelectedNodes.Add(value);
                Syncing = true;
                try { if (value == null || value.Shown.TreeView == this) SelectedNode = value?.Shown; }
                finally { Syncing = false; }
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

        /// <summary>The node shown under the point, or null.</summary>
        public UltraTreeNode GetNodeFromPoint(Point point) => GetNodeAt(point)?.Tag as UltraTreeNode;

        public new void ExpandAll()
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

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (!Syncing && e.Node?.Tag is UltraTreeNode node) ActiveNode = node;
        }

        /// <summary>The user opens a node: the node's own Expanded asks BeforeExpand (which may fill or cancel it).</summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (Syncing || !(e.Node?.Tag is UltraTreeNode node)) return;
            Syncing = true;
            try { node.Expanded = true; }
            finally { Syncing = false; }
            e.Cancel = !node.Expanded;
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (!Syncing && e.Node?.Tag is UltraTreeNode node) node.Expanded = false;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (!Syncing && e.Node?.Tag is UltraTreeNode node) node.CheckedState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
        }

        public new void BeginUpdate()
        {
            _updating++;
            base.BeginUpdate();
        }

        public new void EndUpdate()
        {
            if (_updating == 0) return;
            _updating--;
            base.EndUpdate();
        }

        /// <summary>Orders the nodes of every level by their collection's SortComparer (the root's, when a level has none).</summary>
        public void RefreshSort() => Nodes.Sort(Nodes.Override.SortComparer);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraTreeNode
    {
        private bool _expanded;
        private bool _visible = true;
        private string _text;

        public UltraTreeNode() : this(null, null) { }
        public UltraTreeNode(string key, string text)
        {
            Shown = new TreeNode { Tag = this };
            Key = key;
            Text = text;
            Nodes = new TreeNodesCollection(null, this);
        }

        /// <summary>The TreeNode that shows this node.</summary>
        internal TreeNode Shown { get; }
        public string Key { get; set; }
        public object Tag { get; set; }
        public bool Selected { get; set; }

        public string Text
        {
            get => _text;
            set { _text = value; Shown.Text = value ?? string.Empty; }
        }

        /// <summary>A hidden node is taken out of the TreeView (with its children) until shown again.</summary>
        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                (Parent?.Nodes ?? Control?.Nodes)?.ShowNodes();
            }
        }

        private CheckState _checkedState;
        /// <summary>Setting a check state gives the tree its check boxes.</summary>
        public CheckState CheckedState
        {
            get => _checkedState;
            set
            {
                var tree = Shown.TreeView as UltraTree;
                if (tree != null && !tree.CheckBoxes) tree.CheckBoxes = true;
                if (tree != null) tree.Syncing = true;
                try { Shown.Checked = value == CheckState.Checked; }
                finally { if (tree != null) tree.Syncing = false; }
                if (_checkedState == value) return;
                _checkedState = value;
                Control?.OnAfterCheck(this);
            }
        }
        public UltraTreeNode Parent { get; internal set; }
        /// <summary>The tree the node belongs to (the one showing it, for nodes added under a node before it joined).</summary>
        public UltraTree Control { get => _control ?? Shown.TreeView as UltraTree; internal set => _control = value; }
        private UltraTree _control;
        public TreeNodesCollection Nodes { get; }
        public bool HasNodes => Nodes.Count > 0;
        public List<object> LeftImages { get; } = new List<object>();
        public Override Override { get; } = new Override();

        /// <summary>Expanding asks the tree first (BeforeExpand may cancel it); the TreeNode opens or closes with it.</summary>
        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (value && !_expanded && Control != null && !Control.OnBeforeExpand(this)) return;
                _expanded = value;
                Nodes.ShowNodes();
                // While the TreeView itself opens the node (Syncing), it needs no telling.
                var tree = Shown.TreeView as UltraTree;
                if (Shown.IsExpanded == value || tree?.Syncing == true) return;
                if (tree != null) tree.Syncing = true;
                try { if (value) Shown.Expand(); else Shown.Collapse(); }
                finally { if (tree != null) tree.Syncing = false; }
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
            if (expandParents)
                for (var p = Parent; p != null; p = p.Parent) p.Expanded = true;
            Shown.EnsureVisible();
        }
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> _items = new List<UltraTreeNode>();
        private readonly UltraTree _tree;
        private readonly UltraTreeNode _parent;
        /// <summary>Stands for children not loaded yet under a node whose expansion indicator is CheckOnDisplay.</summary>
        private TreeNode _placeholder;

        internal TreeNodesCollection(UltraTree tree, UltraTreeNode parent) { _tree = tree; _parent = parent; }

        public int Count => _items.Count;
        public UltraTreeNode this[int index] => _items[index];
        public Override Override { get; } = new Override();

        /// <summary>The TreeNodes the visible nodes of this collection show in.</summary>
        private TreeNodeCollection Shown => _tree != null ? ((TreeView)_tree).Nodes : _parent.Shown.Nodes;

        /// <summary>Shows the visible nodes in order (the placeholder while a CheckOnDisplay node has no children).</summary>
        internal void ShowNodes()
        {
            var shown = _items.Where(n => n.Visible).Select(n => n.Shown).ToList();
            if (shown.Count == 0 && _parent != null && _parent.Override.ShowExpansionIndicator == ShowExpansionIndicator.CheckOnDisplay && !_parent.Expanded)
                shown.Add(_placeholder ??= new TreeNode());
            if (Shown.Cast<TreeNode>().SequenceEqual(shown)) return;
            Shown.Clear();
            Shown.AddRange(shown.ToArray());
        }

        internal void Sort(IComparer inherited)
        {
            var comparer = Override.SortComparer ?? inherited;
            if (comparer != null) _items.Sort((a, b) => comparer.Compare(a, b));
            ShowNodes();
            foreach (var node in _items) node.Nodes.Sort(comparer);
        }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            node.Parent = _parent;
            node.Control = _tree ?? _parent?.Control;
            _items.Add(node);
            node.Nodes.ShowNodes();
            if (node.Visible && !(_placeholder != null && Shown.Contains(_placeholder))) Shown.Add(node.Shown);
            else ShowNodes();
            return node;
        }

        public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (var node in nodes) Add(node);
        }

        public void Remove(UltraTreeNode node)
        {
            _items.Remove(node);
            Shown.Remove(node.Shown);
        }

        public void Clear()
        {
            _items.Clear();
            ShowNodes();
        }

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
