/*
 * A tree picker of distributors, built from the DistributorSL static list, with optional grouping
 * by warehouse. LoadData creates a node for each root distributor and nests its children under it,
 * keeping the roots in _nodes. ShowData then puts those nodes into treeMain, so LoadData must run
 * first or _nodes is null. Distributors outside their validity dates are drawn grey and italic.
 * The two grouping check boxes clear each other, and the wholesaler box is hidden at runtime.
 */
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    public partial class WholesalerSelectorCTRL : BaseTreeSelectorCTRL
    {
        /// <summary>
        /// Root nodes from the last LoadData; this is an empty list when the static list is null.
        /// </summary>
        private List<UltraTreeNode> _nodes;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SalesDataWarehouseGrouping Grouping
        {
            // The check-box handlers keep at most one box checked, so this order only sets
            // precedence. With both boxes unchecked the result is None.
            get => chkGroupByWholesaler.Checked ? SalesDataWarehouseGrouping.Distributor
                    : chkGroupByWarehouse.Checked ? SalesDataWarehouseGrouping.Warehouse
                    : SalesDataWarehouseGrouping.None;
            set
            {
                chkGroupByWholesaler.Checked = value == SalesDataWarehouseGrouping.Distributor;
                chkGroupByWarehouse.Checked = value == SalesDataWarehouseGrouping.Warehouse;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DistributorVO> Selected
        {
            get => GetSelected<DistributorVO>(treeMain.Nodes);
            set => SelectNodes(value);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableGrouping
        {
            // Only the warehouse box is shown or hidden here; the wholesaler box stays hidden
            // after InitializeComponents.
            get => chkGroupByWarehouse.Visible;
            set => chkGroupByWarehouse.Visible = value;
        }

        public WholesalerSelectorCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            grpMainn.Text = LocalizeKey("grpWholesalers", "Wholesalers");
            chkGroupByWholesaler.Visible = false;
            // ListDefaults returns null, so no defaults exist and the defaults icon is hidden.
            quickFilterCTRL1.DefaultsEnable = false;
        }

        public override List<BaseVO> ListDefaults()
        {
            return null;
        }

        private void chkGroupByWholesaler_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGroupByWholesaler.Checked)
            {
                chkGroupByWarehouse.Checked = false;
            }
        }

        private void chkGroupByWarehouse_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGroupByWarehouse.Checked)
            {
                chkGroupByWholesaler.Checked = false;
            }
        }

        protected override void LoadData()
        {
            _nodes = new List<UltraTreeNode>();
            if (DistributorSL.Instance.List != null)
            {
                _nodes = DistributorSL.Instance.List
                    .Where(d => d.Parent is null)
                    .Select(CreateNode)
                    .ToList();
            }
        }

        private UltraTreeNode CreateNode(DistributorVO distributor)
        {
            // Selected reads treeMain, which at this point still holds the tree shown before. A
            // reload therefore keeps earlier ticks for distributors that compare equal.
            UltraTreeNode node = new UltraTreeNode
            {
                Tag = distributor,
                Text = distributor.Name,
                CheckedState = Selected != null && Selected.Contains(distributor) ? CheckState.Checked : CheckState.Unchecked
            };

            SetNodeInactive(node, distributor);

            // Recurses into every distributor whose Parent equals this one, so the depth of the
            // tree follows the Parent chain.
            node.Nodes.AddRange(DistributorSL.Instance.List
                .Where(d => distributor.Equals(d.Parent))
                .Select(CreateNode)
                .ToArray());

            return node;
        }

        protected override void ShowData()
        {
            treeMain.BeginUpdate();
            treeMain.Nodes.Clear();

            // The comparer must be set before RefreshSort so that the added nodes are ordered by
            // it.
            treeMain.Nodes.Override.SortComparer = new NodesSortComparer();

            treeMain.Nodes.AddRange(_nodes.ToArray());
            treeMain.RefreshSort();

            treeMain.EndUpdate();

            UpdateCounts();
        }

        private static void SetNodeInactive(UltraTreeNode node, DistributorVO distributor)
        {
            // A node is active when today falls in its range, and a default SDValidTo means there
            // is no end date. Example: a SDValidFrom of tomorrow fails the first test, so the node
            // is greyed.
            if (distributor.SDValidFrom <= DateTime.Today &&
                (distributor.SDValidTo == default || distributor.SDValidTo >= DateTime.Today))
            {
                return;
            }

            node.Override.NodeAppearance.ForeColor = Color.Gray;
            node.Override.NodeAppearance.FontData.Italic = DefaultableBoolean.True;
        }
    }
}
