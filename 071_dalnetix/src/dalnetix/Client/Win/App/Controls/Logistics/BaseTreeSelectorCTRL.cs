using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    /// <summary>
    /// A group box with a check box tree of items (products, wholesalers, periods ...) and a quick
    /// filter above it. The derived selector loads its nodes (LoadDataSync on the calling thread,
    /// LoadData in the background) and shows them (ShowData); the base keeps the counts in the
    /// caption, filters the nodes by the quick filter text, checks all, none or the defaults, and
    /// tells about every change of the checked items (SelectionChanged).
    /// </summary>
    public class BaseTreeSelectorCTRL : AppBaseUserControl
    {
        /// <summary>Above this many visible nodes the tree is left in update mode while it is filled.</summary>
        protected int maxVisibleCount = 1000;

        protected UltraGroupBox grpMainn;
        protected UltraTree treeMain;
        protected QuickFilterCTRL quickFilterCTRL1;

        private bool _loaded;
        private int _checkEventsDisabled;
        private string _caption;

        public event EventHandler SelectionChanged;

        public BaseTreeSelectorCTRL()
        {
            InitializeComponent();

            treeMain.AfterCheck += treeMain_AfterCheck;
            quickFilterCTRL1.FilterChanged += quickFilterCTRL1_FilterChanged;
        }

        /// <summary>Counts (and filters) only the nodes without children, e.g. products, not their brands.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CountOnlyLeaves { get; set; }

        /// <summary>
        /// Loads and shows the items; a loaded selector loads again only when forced.
        /// </summary>
        public async Task RefreshData(bool force)
        {
            if (_loaded && !force)
                return;

            LoadDataSync();
            await Task.Run(LoadData);
            ShowData();
            _loaded = true;
        }

        /// <summary>Loads what must be read on the calling (UI) thread.</summary>
        protected virtual void LoadDataSync()
        {
        }

        /// <summary>Loads the items in the background; must not touch the controls.</summary>
        protected virtual void LoadData()
        {
        }

        /// <summary>Puts the loaded items into the tree.</summary>
        protected virtual void ShowData()
        {
        }

        /// <summary>The items checked by default; null when the selector has no defaults.</summary>
        public virtual List<BaseVO> ListDefaults()
        {
            return null;
        }

        /// <summary>Clears the quick filter, shows every node and checks the defaults.</summary>
        public virtual void ResetAll()
        {
            quickFilterCTRL1.ResetAll();
            ApplyFilter(string.Empty);
            var defaults = ListDefaults();
            if (defaults != null)
                SelectNodes(defaults);
        }

        /// <summary>The tags of the checked nodes (at any depth) that are of type T.</summary>
        protected List<T> GetSelected<T>(TreeNodesCollection nodes)
        {
            var result = new List<T>();
            foreach (var node in nodes)
            {
                if (node.CheckedState == CheckState.Checked && node.Tag is T item)
                    result.Add(item);
                result.AddRange(GetSelected<T>(node.Nodes));
            }
            return result;
        }

        /// <summary>Checks the nodes whose tag is one of the ids or whose tag's id is; unchecks the others.</summary>
        protected void SelectNodes(List<Guid> ids)
        {
            var set = ids == null ? new HashSet<Guid>() : new HashSet<Guid>(ids);
            SetChecked(node => node.Tag is Guid id ? set.Contains(id) : node.Tag is BaseVO vo && set.Contains(vo.Id));
        }

        /// <summary>Checks the nodes whose tag is one of the items; unchecks the others.</summary>
        protected void SelectNodes<T>(List<T> items)
        {
            var list = items ?? new List<T>();
            SetChecked(node => node.Tag is T item && list.Contains(item));
        }

        private void SetChecked(Func<UltraTreeNode, bool> isChecked)
        {
            disableCheckEvent();
            treeMain.BeginUpdate();
            try
            {
                foreach (var node in AllNodes(treeMain.Nodes))
                    node.CheckedState = isChecked(node) ? CheckState.Checked : CheckState.Unchecked;
            }
            finally
            {
                treeMain.EndUpdate();
                enableCheckEvent();
            }

            UpdateCounts();
            RaiseSelectionChanged();
        }

        protected void disableCheckEvent()
        {
            _checkEventsDisabled++;
        }

        protected void enableCheckEvent()
        {
            if (_checkEventsDisabled > 0)
                _checkEventsDisabled--;
        }

        /// <summary>Writes "checked/total" of the counted nodes into the caption; returns how many nodes are visible.</summary>
        protected int UpdateCounts()
        {
            var counted = AllNodes(treeMain.Nodes).Where(n => !CountOnlyLeaves || !n.HasNodes).ToList();
            var checkedCount = counted.Count(n => n.CheckedState == CheckState.Checked);

            if (_caption == null || !grpMainn.Text.StartsWith(_caption))
                _caption = grpMainn.Text;
            grpMainn.Text = string.Format("{0} ({1}/{2})", _caption, checkedCount, counted.Count);

            return AllNodes(treeMain.Nodes).Count(n => n.Visible);
        }

        protected void RaiseSelectionChanged()
        {
            RaiseSelectionChanged(this, EventArgs.Empty);
        }

        protected void RaiseSelectionChanged(object sender, EventArgs e)
        {
            SelectionChanged?.Invoke(sender, e);
        }

        private void treeMain_AfterCheck(object sender, NodeEventArgs e)
        {
            if (_checkEventsDisabled > 0)
                return;

            // A parent's check goes to its children.
            disableCheckEvent();
            try
            {
                foreach (var child in AllNodes(e.TreeNode.Nodes))
                    child.CheckedState = e.TreeNode.CheckedState;
            }
            finally
            {
                enableCheckEvent();
            }

            UpdateCounts();
            RaiseSelectionChanged();
        }

        private void quickFilterCTRL1_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            ApplyFilter(e.Filter);

            if (e.SelectAll || e.SelectNone)
                SetChecked(node => node.Visible && e.SelectAll);
            else if (e.SelectDefault)
            {
                var defaults = ListDefaults();
                if (defaults != null)
                    SelectNodes(defaults);
            }
        }

        /// <summary>Shows the nodes whose text contains the filter (and the parents of those); an empty filter shows all.</summary>
        private void ApplyFilter(string filter)
        {
            treeMain.BeginUpdate();
            foreach (var node in treeMain.Nodes)
                Filter(node, filter ?? string.Empty);
            treeMain.EndUpdate();
        }

        private static bool Filter(UltraTreeNode node, string filter)
        {
            var own = node.Text != null && node.Text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
            var anyChild = false;
            foreach (var child in node.Nodes)
                anyChild |= Filter(child, own ? string.Empty : filter);
            node.Visible = own || anyChild;
            return node.Visible;
        }

        private static IEnumerable<UltraTreeNode> AllNodes(TreeNodesCollection nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                foreach (var child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        private void InitializeComponent()
        {
            grpMainn = new UltraGroupBox();
            treeMain = new UltraTree();
            quickFilterCTRL1 = new QuickFilterCTRL();
            ((ISupportInitialize)grpMainn).BeginInit();
            grpMainn.SuspendLayout();
            ((ISupportInitialize)treeMain).BeginInit();
            SuspendLayout();
            // 
            // grpMainn
            // 
            grpMainn.Controls.Add(treeMain);
            grpMainn.Controls.Add(quickFilterCTRL1);
            grpMainn.Dock = DockStyle.Fill;
            grpMainn.Name = "grpMainn";
            grpMainn.TabIndex = 0;
            // 
            // quickFilterCTRL1
            // 
            quickFilterCTRL1.Dock = DockStyle.Top;
            quickFilterCTRL1.Name = "quickFilterCTRL1";
            quickFilterCTRL1.TabIndex = 0;
            // 
            // treeMain
            // 
            treeMain.Dock = DockStyle.Top;
            treeMain.Name = "treeMain";
            treeMain.TabIndex = 1;
            // 
            // BaseTreeSelectorCTRL
            // 
            Controls.Add(grpMainn);
            Name = "BaseTreeSelectorCTRL";
            ((ISupportInitialize)grpMainn).EndInit();
            grpMainn.ResumeLayout(false);
            ((ISupportInitialize)treeMain).EndInit();
            ResumeLayout(false);
        }

        /// <summary>Orders nodes by their text.</summary>
        protected class NodesSortComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare((x as UltraTreeNode)?.Text, (y as UltraTreeNode)?.Text, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
