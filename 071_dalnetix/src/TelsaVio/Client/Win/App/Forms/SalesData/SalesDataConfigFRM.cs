/*
 * Modal dialog for choosing products and sales periods for a sales-data filter. Both selectors
 * load their data during construction, and the overloaded constructor then preloads them from an
 * existing selection and search. OK and cancel close the form through their DialogResult values,
 * while the reset button clears both selectors without closing. After OK, getResults reads the
 * selectors back into product ids, distinct brands, a brand-grouping flag and a new search holding
 * only the period fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Config;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Client.Win.App.Forms.SalesData
{
    public class SalesDataConfigFRM : AppBaseForm
    {
        private dalnetix.Client.Win.App.Controls.Logistics.PeriodSelectorCTRL timeSelectorCTRL1;
        private Infragistics.Win.Misc.UltraButton cmdStorno;
        private Infragistics.Win.Misc.UltraButton cmdOk;
        private Infragistics.Win.Misc.UltraButton cmdResetAll;
        private dalnetix.Client.Win.App.Controls.Logistics.ProductSelectorCTRL productSelectorCTRL1;
        private System.ComponentModel.Container components;

        public SalesDataConfigFRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Selections are applied after InitializeComponents, so the selectors have already loaded
        /// their lists when these values are set.
        /// </summary>
        public SalesDataConfigFRM(List<Guid> prods, Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto search, bool brandsgrouping)
        {
            InitializeComponent();
            InitializeComponents();

            productSelectorCTRL1.Selected = prods;
            // A false flag maps to product grouping, never to None.
            productSelectorCTRL1.Grouping = brandsgrouping ? LogisticsSearchVO.ProductGrouping.Brand : LogisticsSearchVO.ProductGrouping.Product;

            timeSelectorCTRL1.PeriodType = search.GroupPeriod;

            // Period ids are resolved against the full period list; any id in the search that the
            // list lacks is dropped without notice.
            var periods = PeriodBO.listPeriods();
            timeSelectorCTRL1.Selected = periods.Where(p => search.SelectedPeriods.Contains(p.Id)).ToList();
            timeSelectorCTRL1.DateFrom = search.DateFrom;
            timeSelectorCTRL1.DateTo = search.DateTo;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesDataConfigFRM));
            this.timeSelectorCTRL1 = new dalnetix.Client.Win.App.Controls.Logistics.PeriodSelectorCTRL();
            this.cmdStorno = new Infragistics.Win.Misc.UltraButton();
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.cmdResetAll = new Infragistics.Win.Misc.UltraButton();
            this.productSelectorCTRL1 = new dalnetix.Client.Win.App.Controls.Logistics.ProductSelectorCTRL();
            this.SuspendLayout();
            // 
            // timeSelectorCTRL1
            // 
            this.timeSelectorCTRL1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Right)));
            this.timeSelectorCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.timeSelectorCTRL1.DateFrom = new System.DateTime(2011, 9, 1, 0, 0, 0, 0);
            this.timeSelectorCTRL1.DateTo = new System.DateTime(2011, 9, 21, 0, 0, 0, 0);
            this.timeSelectorCTRL1.IGStyleSetName = "";
            this.timeSelectorCTRL1.Location = new System.Drawing.Point(371, 3);
            this.timeSelectorCTRL1.Name = "timeSelectorCTRL1";
            this.timeSelectorCTRL1.Size = new System.Drawing.Size(274, 353);
            this.timeSelectorCTRL1.TabIndex = 1;
            // 
            // cmdStorno
            // 
            this.cmdStorno.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.cmdStorno.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdStorno.Location = new System.Drawing.Point(549, 362);
            this.cmdStorno.Name = "cmdStorno";
            this.cmdStorno.Size = new System.Drawing.Size(86, 26);
            this.cmdStorno.TabIndex = 3;
            this.cmdStorno.Text = "Storno";
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(453, 362);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(86, 26);
            this.cmdOk.TabIndex = 2;
            this.cmdOk.Text = "OK";
            // 
            // cmdResetAll
            // 
            this.cmdResetAll.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.cmdResetAll.Location = new System.Drawing.Point(317, 362);
            this.cmdResetAll.Name = "cmdResetAll";
            this.cmdResetAll.Size = new System.Drawing.Size(126, 26);
            this.cmdResetAll.TabIndex = 4;
            this.cmdResetAll.Text = "Reset all";
            this.cmdResetAll.Click += new System.EventHandler(this.cmdResetAll_Click);
            // 
            // productSelectorCTRL1
            // 
            this.productSelectorCTRL1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.productSelectorCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.productSelectorCTRL1.EnableGroupByBrand = true;
            this.productSelectorCTRL1.EnableGroupByProduct = false;
            this.productSelectorCTRL1.Grouping = LogisticsSearchVO.ProductGrouping.None;
            this.productSelectorCTRL1.IGStyleSetName = "";
            this.productSelectorCTRL1.Location = new System.Drawing.Point(3, 3);
            this.productSelectorCTRL1.Name = "productSelectorCTRL1";
            this.productSelectorCTRL1.ShowOnlyBrands = false;
            this.productSelectorCTRL1.Size = new System.Drawing.Size(362, 353);
            this.productSelectorCTRL1.TabIndex = 5;
            // 
            // SalesDataConfigFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(639, 393);
            this.Controls.Add(this.productSelectorCTRL1);
            this.Controls.Add(this.cmdResetAll);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdStorno);
            this.Controls.Add(this.timeSelectorCTRL1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "SalesDataConfigFRM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Configuration of Sales Data filter";
            this.ResumeLayout(false);

        }

        #endregion

        #region Methods

        private void InitializeComponents()
        {
            // Replaces the designer's Manual start position so the dialog is centred on its
            // parent.
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            localizeFormControls(this);

            // Each caption is looked up by key, with the designer text passed as the second
            // argument.
            Text = LocalizeKey("SalesDataConfig_frmCaption", Text);
            cmdResetAll.Text = LocalizeKey("cmdResetAll", cmdResetAll.Text);
            cmdStorno.Text = LocalizeKey("cmdStorno", cmdStorno.Text);
            cmdOk.Text = LocalizeKey("cmdOk", cmdOk.Text);

            Icon = ImageListFRM.Instance.ilstGetIconFromName("Filter.png");

            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

            // Both selectors load their lists here, before the overloaded constructor applies a
            // prior selection.
            productSelectorCTRL1.RefreshData(false);
            timeSelectorCTRL1.RefreshData(false);
        }

        public void getResults(out List<Guid> prods, out List<ProductBrandVO> brands, out Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto weeks, out bool brandsgrouping)
        {
            prods = productSelectorCTRL1.Selected;

            // Each selected product id is looked up in the product static list and its brand
            // taken; Distinct removes repeated brands, so three products of two brands give two
            // entries.
            brands = prods.Select(id => TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.getItemById(id).Brand).Distinct().ToList();

            // True only for brand grouping; product and None grouping both give false.
            brandsgrouping = productSelectorCTRL1.Grouping == LogisticsSearchVO.ProductGrouping.Brand;

            // Only the period fields are filled. Products and grouping are returned through the
            // other out parameters, and every remaining field keeps its default.
            weeks = new Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataSearchDto 
            {
                GroupPeriod = timeSelectorCTRL1.PeriodType,
                SelectedPeriods = timeSelectorCTRL1.Selected.Select(p => p.Id).ToList(),
                DateFrom = timeSelectorCTRL1.DateFrom, 
                DateTo = timeSelectorCTRL1.DateTo 
            };
        }

        #endregion

        /// <summary>
        /// Clears both selectors; this button has no DialogResult, so the dialog stays open.
        /// </summary>
        private void cmdResetAll_Click(object sender, EventArgs e)
        {
            timeSelectorCTRL1.ResetAll();
            productSelectorCTRL1.ResetAll();
        }
    }
}
