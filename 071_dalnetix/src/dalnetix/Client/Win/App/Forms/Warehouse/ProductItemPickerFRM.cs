/*
 * Shows a list of product batches in an embedded list control and, when the add panel is enabled,
 * lets the user build new batch entries and append them to that list. Choosing a product in the
 * combo loads its current price and its batches; choosing a batch fills the SAP number, expiry and
 * checkpoint dates and enables the add button. Clicking add builds a ProductBatchVO from those
 * fields and appends it unless an equal entry is already listed. Callers pass the list in and read
 * the choice back through DataSource and Selected, and must set AllowAddProduct to show the add
 * panel, which starts hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects.Warehouse;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    public partial class ProductItemPickerFRM : AppBaseForm
    {
        public ProductItemPickerFRM()
        {
            this.InitializeComponent();
            // Runs after the designer setup because it overrides designer values such as texts and
            // the product combo's data source.
            this.InitializeComponents();
        }

        #region InitializeComponents
        private void InitializeComponents()
        {
            // Returns early in design mode so the designer does not run the session, settings and
            // product-list lookups below.
            if (base.IsDesignMode)
            {
                return;
            }
            this.AllowAddProduct = false;
            this.warehouseProductListCTRL.Edit();
            this.warehouseProductListCTRL.HideIds();
            WinFormStyleHelper.Instance.LoadResources(this);
            base.Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");
            this.Text = SharedStringsHelper.Text("whProductItemPickerFRM", "Warehouse Product Item Picker");
            base.localizeFormControls(this);
            lblDate.Text = string.Format("{0}:", SharedStringsHelper.Text("whgrdExpDate"));
            // Defaults expiry to the first day of next month: any day in month M gives the 1st of
            // M+1, and in December AddMonths rolls over to January of the next year.
            this.calExpiry.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);

            // Wraps every product of the static list in a ProductDisplay so the combo binds to the
            // columns laid out in the designer, replacing the designer's binding source.
            var source = ProductSL.Instance.List.Select(pd => new ProductDisplay(pd)).ToList();
            cbProducts2.DataSource = source;
            this.btnAdd.Text = SharedStringsHelper.Text("whAddItem", btnAdd.Text);

            if (!AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().ShowExtendedProductInformation)
            {
                cbProducts2.DisplayLayout.Bands[0].Columns["Package"].Hidden = true;
                cbProducts2.DisplayLayout.Bands[0].Columns["Dosage"].Hidden = true;
                cbProducts2.DisplayLayout.Bands[0].Columns["DosageForm"].Hidden = true;
            }
            if (!AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().ShowSAPNumberOnTransactions)
            {
                lblSAPNumber.Visible = false;
                tbSAPNumber.Visible = false;
            }
            if (!AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().ShowCheckpointDate)
            {
                ultraLabel1.Visible = false;
                calCheckpointDate.Visible = false;
            }
            // The add button stays off until cbBatch_SelectionChanged enables it; the SAP and date
            // fields stay disabled because they are only filled from the chosen batch.
            this.btnAdd.Enabled = false;
            this.tbSAPNumber.Enabled = false;
            this.calExpiry.Enabled = false;
            this.calCheckpointDate.Enabled = false;
        }
        #endregion InitializeComponents

        #region Properties

        /// <summary>
        /// btnAdd_Click adds to whatever list this getter returns and then asks the list control to
        /// refresh.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ProductBatchDisplay> DataSource
        {
            get
            {
                return warehouseProductListCTRL.DataSource;
            }
            set
            {
                warehouseProductListCTRL.DataSource = value;
            }
        }

        public List<ProductBatchDisplay> Selected
        {
            get
            {
                return warehouseProductListCTRL.Selected;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CheckAmount
        {
            get
            {
                return warehouseProductListCTRL.CheckAmount;
            }
            set
            {
                warehouseProductListCTRL.CheckAmount = value;
            }
        }

        /// <summary>
        /// Has no field of its own; the getter reads the panel's Visible, which in WinForms also
        /// reports false while the form itself is not shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowAddProduct
        {
            get
            {
                return pnlAddProduct.Visible;
            }
            set
            {
                pnlAddProduct.Visible = value;
            }
        }
        #endregion Properties

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only the product row is checked here; a batch is expected because the button is
            // enabled only after a batch selection.
            if (cbProducts2.SelectedRow == null) return;
            // Calendars holding DBNull yield null dates, and the numeric editor's value is
            // converted to decimal for the price.
            ProductBatchVO pb = new ProductBatchVO
            {
                Id = ((ProductBatchVO)cbBatch.SelectedItem.ListObject).Id,
                Batch = ((ProductBatchVO)cbBatch.SelectedItem.ListObject).Batch,
                Product = ((ProductDisplay)cbProducts2.SelectedRow.ListObject).Product,
                ExpirationDate = calExpiry.Value != DBNull.Value ? (DateTime?)calExpiry.Value : null,
                CheckpointDate = calCheckpointDate.Value != DBNull.Value ? (DateTime?)calCheckpointDate.Value : null,
                SAPNumber = this.tbSAPNumber.Text,
                Price = Convert.ToDecimal(this.numPrice.Value)
            };
            ProductBatchDisplay batchDisplay = new ProductBatchDisplay(pb);
            // Relies on ProductBatchDisplay.Equals; an equal entry leaves the list unchanged
            // without any message.
            if (DataSource.Exists(p => p.Equals(batchDisplay)))
            {
                return;
            }
            DataSource.Add(batchDisplay);
            warehouseProductListCTRL.RefreshData();
        }

        private void cbProducts2_ValueChanged(object sender, EventArgs e)
        {
            if (cbProducts2.SelectedRow == null) return;
            // Disables add and clears price and batch fields so nothing from the previous product
            // survives while its data loads.
            btnAdd.Enabled = false;
            ClearFields(true);
            try
            {
                ProductVO product = ((ProductDisplay)cbProducts2.SelectedRow.ListObject).Product;
                // Loads prices for the product's type as of now and takes the first one for this
                // product; with no match FirstOrDefault gives the type's default value.
                List<ProductPriceVO> prices = ProductPriceBO.ListWithProductAndBrand(DateTime.Now, product.Type, null, null);
                this.numPrice.Value = prices.Where(p => p.Product.Equals(product)).Select(p => p.Price).FirstOrDefault();
                List<ProductBatchVO> batches = ProductBatchBO.GetBatchesForProduct(product).ToList();
                cbBatch.DataSource = batches;
                // The batch combo shows and keys its items by the batch text.
                cbBatch.DisplayMember = "Batch";
                cbBatch.ValueMember = "Batch";
            }
            catch (Exception exception)
            {
                AppSession.showErrorMessage(exception);
                // Clears again so a partial load leaves no stale values.
                ClearFields(true);
            }
        }
        
        private void cbBatch_ValueChanged(object sender, EventArgs e)
        {
        }

        private void cbBatch_SelectionChanged(object sender, EventArgs e)
        {
            if (cbBatch.SelectedItem == null) return;
            btnAdd.Enabled = true;
            // Keeps the product's price but resets the batch fields before copying the chosen
            // batch's SAP number and dates.
            ClearFields(false);
            try
            {
                ProductBatchVO batch = (ProductBatchVO)cbBatch.SelectedItem.ListObject;
                tbSAPNumber.Value = batch.SAPNumber;
                calExpiry.Value = batch.ExpirationDate;
                calCheckpointDate.Value = batch.CheckpointDate;
            }
            catch (Exception exception)
            {
                AppSession.showErrorMessage(exception);
                ClearFields(false);
            }
        }

        /// <summary>
        /// clearPrice is true on a product change and false on a batch change, so a batch pick
        /// never discards the price loaded for the product.
        /// </summary>
        private void ClearFields(bool clearPrice)
        {
            if (clearPrice)
            {
                this.numPrice.Value = 0;
            }
            this.tbSAPNumber.Value = null;
            this.calExpiry.Value = null;
            this.calCheckpointDate.Value = null;
        }
    }
}
