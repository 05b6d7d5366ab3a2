/*
 * A user control that wraps a compact sales-data selector and adds options for a timeline view, a
 * count-or-price choice and warehouse grouping. The Configure button opens a dialog seeded with
 * the selector's products, search parameters and brand grouping. On confirmation it writes the
 * results back into the selector and tells an ancestor control whether searching may be enabled.
 * getSelectedData later builds the search object from the selector and the warehouse checkbox,
 * while the SearchVO setter loads an earlier search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.SalesData;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.SalesData
{
    public partial class SalesDataFilterConfigFRM : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        public SalesDataFilterConfigFRM()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it reads the designer texts as fallbacks.
            InitializeComponents();
        }

        #region Properties

        [Browsable(false)]
        public bool TimeDevelopment
        {
            get { return chkPivoted.Checked; }
        }

        [Browsable(false)]
        public string TimeDevCountOrPrice
        {
            // Yields the designer DataValue "Count" or "Price"; index 0 is preselected outside
            // design mode.
            get { return optProdPrice.CheckedItem.DataValue.ToString(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SalesDataSearchDto SearchVO
        {
            set
            {
                salesDataCompactCTRL1.SearchVO = value;
                // A null search still reaches the selector but leaves the warehouse checkbox as it
                // was.
                if (value != null)
                    this.chkGroupByWarehouse.Checked = value.DistributorGrouping==SalesDataWarehouseGrouping.Warehouse;
            }
        }

        #endregion

        #region Methods

        private void InitializeComponents()
        {
            try
            {
                if (IsDesignMode) return;

                // Each text is looked up by key, with the current text kept as the fallback.
                cmdConfig.Text = SharedStringsHelper.Text("cmdConfig", cmdConfig.Text);
                grpFilter.Text = SharedStringsHelper.Text("grpFilter", grpFilter.Text);
                chkPivoted.Text = SharedStringsHelper.Text("Show timeline development", chkPivoted.Text);

                optProdPrice.Items[0].DisplayText = SharedStringsHelper.Text("toolChartValuesCount", optProdPrice.Items[0].DisplayText);
                optProdPrice.Items[1].DisplayText = SharedStringsHelper.Text("txtPrice", optProdPrice.Items[1].DisplayText);

                // Preselects "Count" so TimeDevCountOrPrice has a checked item to read.
                optProdPrice.CheckedIndex = 0;
            }
            catch { }
        }

        private void cmdConfig_Click(object sender, EventArgs e)
        {
            // The button is disabled while the dialog is open and re-enabled in finally, even
            // after cancel or an exception.
            try
            {
                ((Infragistics.Win.Misc.UltraButton)sender).Enabled = false;

                List<Guid> products = this.salesDataCompactCTRL1.Products;
                SalesDataSearchDto params0 = this.salesDataCompactCTRL1.SearchVO;
                bool brandsGrouping = salesDataCompactCTRL1.BrandsGrouping;
                SalesDataConfigFRM frm = new SalesDataConfigFRM(products,params0,brandsGrouping);
                
                    // On cancel the selector keeps its state.
                    if (frm.ShowDialog(this) == DialogResult.Cancel)
                    {
                        frm.Dispose();
                        return;
                    }
                    List<ProductBrandVO> brands;
                    // Overwrites the locals that seeded the dialog with the user's choices.
                    frm.getResults(out products, out brands, out params0,out brandsGrouping);
                    frm.Dispose();
                    this.salesDataCompactCTRL1.SearchVO = params0;
                    this.salesDataCompactCTRL1.Products = products;
                    this.salesDataCompactCTRL1.Brands = brands;
                    this.salesDataCompactCTRL1.BrandsGrouping = brandsGrouping;
                    // Search is enabled only with at least one product and either a range or a
                    // selected period; for example, 3 products, no range and 0 periods disables
                    // it. This assumes the third ancestor is a BaseSalesDataCTRL, and any failure
                    // is ignored.
                    try
                    {
                        ((BaseSalesDataCTRL)this.Parent.Parent.Parent).enableSearch(products.Count != 0 && ((params0.IsRange) || (params0.SelectedPeriods.Count != 0)));
                    }
                    catch { }
            }
            finally
            {
                ((Infragistics.Win.Misc.UltraButton)sender).Enabled = true;
            }
        }

        public void getSelectedData(out SalesDataSearchDto search)
        {
            // Without a selector search, a fresh DTO is used; the grouping, product and brand
            // fields are then overwritten.
            search = salesDataCompactCTRL1.SearchVO ?? new SalesDataSearchDto();
            search.GroupByForm = salesDataCompactCTRL1.BrandsGrouping ? SalesDataFormType.Brand : SalesDataFormType.Product;

            search.Products = salesDataCompactCTRL1.Products;
            search.Brands = salesDataCompactCTRL1.Brands.Select(b => b.Id).ToList();
            search.DistributorGrouping = this.chkGroupByWarehouse.Checked ? SalesDataWarehouseGrouping.Warehouse : SalesDataWarehouseGrouping.Distributor;
        }

        public void setDefaults()
        {
            // Resets only the selector; the checkboxes and option set keep their values.
            salesDataCompactCTRL1.setDefaults();
        }

        #endregion

        #region Events

        private void cmdDefault_Click(object sender, EventArgs e)
        {
            setDefaults();
        }

        private void chkPivoted_CheckedChanged(object sender, EventArgs e)
        {
            // The count/price choice is usable only while the timeline option is checked.
            optProdPrice.Enabled = chkPivoted.Checked;
        }

        #endregion
    }
}
