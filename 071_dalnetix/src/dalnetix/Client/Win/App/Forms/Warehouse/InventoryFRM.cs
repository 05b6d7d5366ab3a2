/*
 * Records a stock inventory for one warehouse. InitializeForm picks the warehouse and an optional
 * existing transaction out of its parameters, then RefreshData loads the warehouse's product
 * batches into the list control and gives each row a transfer amount: its stock amount minus the
 * amount already in that transaction. On OK, Proceed passes the batch lists from
 * ProductBatchVO.GetDistinctAmount, the note text and the user's zero-balance right to
 * MakeInventory, and shows any returned errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.App.Controls.Warehouse;
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    public partial class InventoryFRM : AppBaseForm
    {
        public InventoryFRM()
        {
            InitializeComponent();

            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Stops here in the designer, so session, resource and role lookups run only at
            // runtime.
            if (IsDesignMode)
                return;

            localizeFormControls(this);
            Text = SharedStringsHelper.Text("whInventFRM", "Warehouse Inventory");
            this.warehouseProductListCTRL.Edit();
            this.warehouseProductListCTRL.InventoryLoad();
            
            WinFormStyleHelper.Instance.LoadResources(this);
            this.Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");
            // A user with the add right but not the modify right gets an enabled panel that stays
            // hidden.
            pnlNote.Visible = AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.ModifyWarehouseReceiptNote);
            this.pnlNote.Enabled = AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.AddWarehouseReceiptNote);
        }

        #region Properties

        private WarehouseVO Warehouse { get; set; }
        
        private List<ProductBatchDisplay> ProductList { get; set; }

        private WarehouseTransactionVO ExistingTransaction { get; set; }
        
        #endregion

        private void UpdateTransferAmounts()
        {
            foreach (var product in ProductList)
            {
                int currentAmount = 0;
                // With no existing transaction, or no item matching this batch, currentAmount
                // stays 0 (FirstOrDefault on ints). Example: Amount 10 and a matching item of 4
                // give a TransferAmount of 6.
                if (ExistingTransaction!=null)
                    currentAmount = ExistingTransaction.Items.
                        Where(i => product.IsEqual(i.ProductBatch)).
                        Select(i => i.Amount).FirstOrDefault();
                product.TransferAmount = product.Amount - currentAmount;
            }
        }

        private void Proceed()
        {
            try
            {
                var batchList = ProductBatchVO.GetDistinctAmount(
                    ProductBatchDisplay.GetBatchList(ProductList),
                    ProductBatchDisplay.GetTransferBatchList(ProductList));
                
                // When no batches come back, neither MakeInventory nor a message box is called.
                if (batchList.Count == 0)
                    return;

                IEnumerable<string> errors;
                MaintainWarehouseTransactionBO.MakeInventory(Warehouse, batchList, AppSession.Instance.CurrentUser.Values,
                    tbDescription.Text, AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.CanSetInventoryZeroBalance), out errors);

                // A null errors output means no message; when present, each error ends with a
                // newline.
                if (errors != null)
                    AppMessageBox.Show(errors.Aggregate(string.Empty, (agg, next) => agg + next + "\n"),
                        SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void RefreshData()
        {
            var bo = new WarehouseBO(Warehouse);
            var products = bo.GetProductList();
            // ProductList has to be rebuilt before UpdateTransferAmounts, which iterates it.
            ProductList = ProductBatchDisplay.GetDisplayList(products).ToList();
            UpdateTransferAmounts();
            this.warehouseProductListCTRL.DataSource = ProductList;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Proceed();
        }

        public override void InitializeForm(params object[] parameters)
        {
            base.InitializeForm(parameters);
            // Parameters are matched by type, so order is free, but a later parameter of the same
            // type replaces an earlier one.
            foreach (var parameter in parameters)
            {
                if (parameter is WarehouseVO)
                    Warehouse = (WarehouseVO) parameter;
                else if (parameter is WarehouseTransactionVO)
                    ExistingTransaction = ((WarehouseTransactionVO) parameter);
            }
            // Runs after the loop because it builds a WarehouseBO from Warehouse and subtracts
            // ExistingTransaction amounts.
            RefreshData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
