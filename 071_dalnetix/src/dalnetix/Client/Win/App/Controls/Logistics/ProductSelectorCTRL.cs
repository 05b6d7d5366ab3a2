/*
 * Builds a checkable tree of brands and their products, grouped under molecule nodes, and exposes
 * the grouping mode and the checked items. LoadData builds the nodes into the _nodes list, and
 * ShowData then copies that list into treeMain, so LoadData must run first. Nodes start checked
 * when they match the session's promoted products, which ListDefaults also returns. The grouping
 * mode is held in two bottom-docked check editors whose handlers keep at most one of them checked.
 */
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchObjects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Logistics
{
    public partial class ProductSelectorCTRL : BaseTreeSelectorCTRL
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LogisticsSearchVO.ProductGrouping Grouping
        {
            get
            {
                // Product is tested first, so it wins if both editors are checked; the
                // CheckedChanged handlers normally prevent that state.
                if (chkGroupByProduct.Checked)
                    return LogisticsSearchVO.ProductGrouping.Product;

                return chkGroupByBrand.Checked ? LogisticsSearchVO.ProductGrouping.Brand : LogisticsSearchVO.ProductGrouping.None;
            }
            set
            {
                // None unchecks both. Each assignment that changes a value fires its
                // CheckedChanged handler, which raises SelectionChanged.
                chkGroupByBrand.Checked = value == LogisticsSearchVO.ProductGrouping.Brand;
                chkGroupByProduct.Checked = value == LogisticsSearchVO.ProductGrouping.Product;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Guid> Selected
        {
            // Gets the ids of the ProductVO items behind the checked nodes that GetSelected finds.
            // Setting the list passes the ids to SelectNodes.
            get => GetSelected<ProductVO>(treeMain.Nodes).Select(p => p.Id).ToList();
            set => SelectNodes(value);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ProductBrandVO> SelectedBrands
        {
            get => GetSelected<ProductBrandVO>(treeMain.Nodes);
            set => SelectNodes(value);
        }

        /// <summary>
        /// When true, LoadData adds no product nodes and keeps brands even if they have no product
        /// of an allowed type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowOnlyBrands { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableGroupByProduct
        {
            get => chkGroupByProduct.Visible;
            set
            {
                // Both tests read Visible before it is assigned below, so the height changes only
                // when visibility actually flips. Repeated sets with the same value therefore
                // leave the tree height unchanged.
                if (chkGroupByProduct.Visible && !value)
                    treeMain.Height += 21;

                if (!chkGroupByProduct.Visible)
                    if (value)
                        treeMain.Height -= 21;

                chkGroupByProduct.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableGroupByBrand
        {
            get => chkGroupByBrand.Visible;
            set
            {
                if (chkGroupByBrand.Visible && !value)
                    treeMain.Height += 21;

                if (!chkGroupByBrand.Visible)
                    if (value)
                        treeMain.Height -= 21;

                chkGroupByBrand.Visible = value;
            }
        }

        private readonly List<UltraTreeNode> _nodes = new List<UltraTreeNode>();

        public ProductSelectorCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Localization is skipped in the designer, which keeps the texts set in
            // InitializeComponent.
            if (IsDesignMode)
                return;

            grpMainn.Text = LocalizeKey("grpProducts", "Products");
            chkGroupByBrand.Text = LocalizeKey("chkBrandsGrouping", "Group by brand");
        }

        protected override void LoadData()
        {
            var appSettings = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>();
            // Cleared so that a repeated load does not append duplicate nodes.
            _nodes.Clear();

            CountOnlyLeaves = true;

            var type = DramerexTypeSL<ProductBrandTypeVO>.Instance.GetItemByKey("PRESENT");
            var filteredProductTypes = appSettings.ProductTypes;

            // A brand is kept if its type differs from the "PRESENT" item and either
            // ShowOnlyBrands is set or it has a product of an allowed type. An empty ProductTypes
            // list allows every type.
            var brands = ProductBrandSL.Instance.List.Where(b =>
            !b.Type.Equals(type)
            && (ShowOnlyBrands || ProductSL.Instance.ListProductsForBrand(b).Any(p => !filteredProductTypes.Any() || filteredProductTypes.Contains(p.Type.TypeKey)))
            ).OrderBy(b => b.ProductBrandName).ToList();

            var promoProductList = AppSession.Instance.PromotedProducts;
            // Distinct brand ids of the promoted products. These decide which brand and molecule
            // nodes start checked.
            var promoList = promoProductList.Select(p => p.Brand.Id).Distinct().ToList();
            var molecules = brands.Select(b => b.Molecule).Distinct().ToList();
            foreach (var molecule in molecules)
            {
                MoleculeVO molecule1 = molecule;
                UltraTreeNode mnode = null;

                // A null molecule that is the only one adds no molecule node, and its brands go at
                // the root. With several molecules, for example {A, null}, the null one becomes a
                // placeholder node with an empty Guid.
                if (molecule1 == null && molecules.Count > 1)
                {
                    molecule1 = new MoleculeVO { Id = Guid.Empty, Name = SharedStrings.Resources.Strings.EmptyBrackets };
                }

                if (molecule1 != null)
                {
                    mnode = new UltraTreeNode
                    {
                        CheckedState = (brands.Any(b => (b.Molecule == molecule1 || (b.Molecule == null && molecule1.IsNew)) && promoList.Contains(b.Id)))
                             ? CheckState.Checked
                             : CheckState.Unchecked,
                        Tag = molecule1,
                        Text = molecule1.Name
                    };
                    _nodes.Add(mnode);
                }

                // Every brand lands under exactly one molecule pass, because brands are
                // partitioned by their Molecule.
                foreach (var brand in brands.Where(b => (b.Molecule == molecule1 || (b.Molecule == null && molecule1.IsNew))))
                {
                    bool promoted = promoList.Exists(id => id == brand.Id);

                    var node = new UltraTreeNode()
                    {
                        CheckedState = (promoted) ? CheckState.Checked : CheckState.Unchecked,
                        Tag = brand,
                        Text = brand.DisplayName
                    };

                    if (mnode == null)
                        _nodes.Add(node);
                    else
                        mnode.Nodes.Add(node);

                    if (ShowOnlyBrands)
                        continue;

                    var products = ProductSL.Instance.ListProductsForBrand(brand);
                    // Narrows the products to those in the promoted list, keeping any other filter
                    // applied after it.
                    if (appSettings.ShowOnlyPromoted)
                        products = products.Where(x => promoProductList.Exists(y => x.Id == y.Id));
                    var children = products.Where(p => !filteredProductTypes.Any() || filteredProductTypes.Contains(p.Type.TypeKey)).OrderBy(p => p.ProductName)
                        .Select(p => new UltraTreeNode()
                        {
                            CheckedState = (promoProductList.Exists(i => i.Id == p.Id)) ? CheckState.Checked : CheckState.Unchecked,
                            Tag = p,
                            Text = p.ProductName
                        }).ToArray();

                    // A brand left with no products after the promoted and type filters is hidden
                    // rather than removed. It stays in the tree but cannot be seen.
                    if (children.Any())
                        node.Nodes.AddRange(children);
                    else
                        node.Visible = false;
                }
            }
        }

        protected override void ShowData()
        {
            treeMain.BeginUpdate();
            treeMain.Nodes.Clear();
            treeMain.Nodes.AddRange(_nodes.ToArray());
            if (UpdateCounts() < maxVisibleCount)
                treeMain.EndUpdate();

            RaiseSelectionChanged();
        }

        /// <summary>
        /// These are the same promoted products whose nodes LoadData checks.
        /// </summary>
        public override List<BaseVO> ListDefaults()
        {
            return AppSession.Instance.PromotedProducts.Cast<BaseVO>().ToList();
        }

        private void chkGroupByBrand_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the other editor fires its own handler. Turning one option on therefore
            // can raise SelectionChanged twice.
            if (chkGroupByBrand.Checked)
                chkGroupByProduct.Checked = false;

            RaiseSelectionChanged(this, new EventArgs());
        }

        private void chkGroupByProduct_CheckedChanged(object sender, EventArgs e)
        {
            if (chkGroupByProduct.Checked)
                chkGroupByBrand.Checked = false;

            RaiseSelectionChanged(this, new EventArgs());
        }
    }
}
