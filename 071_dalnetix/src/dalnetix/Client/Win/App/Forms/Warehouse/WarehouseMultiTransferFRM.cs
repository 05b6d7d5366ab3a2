/*
 * Lets the user build a multi-warehouse transfer from the source `Warehouse`: choose destination
 * warehouses (picked by hand or taken from the source's inferior warehouses), then add products
 * from `ProductList` to all or to selected destinations. The destination list has no field of its
 * own; it lives in the grid's `DataSource` and is read and written through `TransferedItems`.
 * Toolbar clicks are routed by `utmTransfer_ToolClick`, and picked products are accumulated per
 * destination by `MergeProducts`. OK runs `ValidateData` and then `Proceed`. Any failure sets
 * `DialogResult` to `None`, so the form stays open. `Warehouse` must be set before warehouses are
 * added or OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Infragistics.Win.UltraWinToolbars;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Win.App.Objects;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Core.Objects.Warehouse;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Forms.Warehouse {
    public partial class WarehouseMultiTransferFRM : AppBaseForm {
        #region Constructor

        public WarehouseMultiTransferFRM() {
            InitializeComponent();
            // Runs after `InitializeComponent`, because the tools it looks up by key are created
            // there.
            InitializeComponents();
        }

        private void InitializeComponents() {
            // In the designer, this skips the session, resource and permission lookups below.
            if (IsDesignMode == true) return;

            localizeFormControls(this);

            Text = SharedStringsHelper.Text("whMultiTransferFRM", "Warehouse Multitransfer");

            utmTransfer.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            // Tool keys used here and below must match the keys created in `InitializeComponent`.
            utmTransfer.Tools["whcmdChoose"].SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Activity_multi.png");
            utmTransfer.Tools["whcmdTransferSelected"].SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Activity_multi.png");
            utmTransfer.Tools["whcmdAddWh"].SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Add.png");
            utmTransfer.Tools["whcmdDelete"].SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Delete.png");
            utmTransfer.Tools["whcmdAddInfWh"].SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetIndexFromName("Lists.png");

            // The second argument is the fallback text, so the designer caption stays when no
            // localized string exists.
            utmTransfer.Tools["whcmdChoose"].SharedProps.Caption = SharedStringsHelper.Text("whAddToAll", utmTransfer.Tools["whcmdChoose"].SharedProps.Caption);
            utmTransfer.Tools["whcmdAddWh"].SharedProps.Caption = SharedStringsHelper.Text("whAddWH", utmTransfer.Tools["whcmdAddWh"].SharedProps.Caption);
            utmTransfer.Tools["whcmdAddInfWh"].SharedProps.Caption = SharedStringsHelper.Text("whAddInferior", utmTransfer.Tools["whcmdAddInfWh"].SharedProps.Caption);
            utmTransfer.Tools["whcmdTransferSelected"].SharedProps.Caption = SharedStringsHelper.Text("whAddToSelected", utmTransfer.Tools["whcmdTransferSelected"].SharedProps.Caption);
            utmTransfer.Tools["whcmdDelete"].SharedProps.Caption = SharedStringsHelper.Text("whDelWH", utmTransfer.Tools["whcmdDelete"].SharedProps.Caption);

            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");

            // Restores the saved toolbar layout; `utmTransfer_ToolbarModified` saves it back after
            // each change.
            loadToolbarPositions(utmTransfer);

            // Seeing and editing the description are separate permissions, so a user may see the
            // note but not change it.
            pnlNote.Visible = AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.TransferDescriptionVisibility);
            pnlNote.Enabled = AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.TransferDescriptionEdit);
        }
        #endregion

        # region Public Properties

        /// <summary>
        /// Products offered in the product picker
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<ProductBatchDisplay> ProductList {
            get { return _productList; }
            set {
                // A null assignment is ignored and the previous list kept. If the list was never
                // set, the getter returns null, and `ValidateData` then skips its negative and
                // stock checks.
                if (value == null) return;
                _productList = value;
            }
        }
        private List<ProductBatchDisplay> _productList;

        /// <summary>
        /// Destination warehouses with the products to transfer
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public List<WarehouseDisplay> TransferedItems {
            // Returns null when the grid has no data source or holds something other than a
            // `List<WarehouseDisplay>`. Callers below check for that.
            get { return userWarehouseProductListCTRL.DataSource as List<WarehouseDisplay>; }
            set {
                if (value == null) return;
                userWarehouseProductListCTRL.DataSource = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseVO Warehouse{ get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAdmin { get; set; }
        #endregion

        # region Private Methods

        /// <param name="isSelected">true - transfer to all selected items \n false - transfer to all items</param>
        private void ShowProductPicker(bool isSelected) {
            try {
                // The picker is filled from `ProductList`, so any chosen batch comes from that
                // list.
                ProductItemPickerFRM f = new ProductItemPickerFRM();
                f.StartPosition = FormStartPosition.CenterScreen;
                f.CheckAmount = true;
                f.BringToFront();
                f.DataSource = welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects.ProductBatchDisplay.CloneList(ProductList).ToList();
                if (f.ShowDialog() == DialogResult.OK) {
                    List<ProductBatchDisplay> lst = f.Selected;
                    if (isSelected) {
                        // Only the grid's selected rows get the products, and only those rows are
                        // marked dirty afterwards.
                        MergeProducts(userWarehouseProductListCTRL.SelectedRows, lst);
                        foreach (WarehouseDisplay tmp in userWarehouseProductListCTRL.SelectedRows) {
                            tmp.Warehouse.Values.SetDirty();
                        }
                    }
                    else {
                        MergeProducts(TransferedItems, lst);
                        if(TransferedItems!=null)
                        foreach (WarehouseDisplay tmp in TransferedItems) {
                            tmp.Warehouse.Values.SetDirty();
                        }
                    }
                    if (TransferedItems != null) {
                        // The list is assigned again and the grid refreshed so that the newly
                        // merged batches show under each warehouse row.
                        userWarehouseProductListCTRL.DataSource = TransferedItems;
                        userWarehouseProductListCTRL.Edit();
                        userWarehouseProductListCTRL.RefreshData();
                        userWarehouseProductListCTRL.RefreshExpansionIndicators();
                    }
                }
            }
            catch (Exception exc) {
                AppSession.showErrorMessage(exc);
            }
        }

        private void ShowWHPicker() {
            try {
                // A null result adds nothing.
                List<WarehouseVO> list = WarehouseSearchDialog.ShowMultiple(this, Warehouse,IsAdmin);
                if (list != null) {
                    List<WarehouseDisplay> lst = TransferedItems?? new List<WarehouseDisplay>();
                    // Skips warehouses already listed and the source warehouse itself. Example:
                    // the list holds id 1, the source is id 2, and ids 1, 2 and 3 are picked; only
                    // id 3 is added.
                    foreach (WarehouseVO w in list.FindAll(delegate(WarehouseVO i) {
                        return !lst.Exists(delegate(WarehouseDisplay p) { return p.Warehouse.Values.Id == i.Id; })
                            && i.Id != Warehouse.Id; }
                            )) {

                        WarehouseBO wh = new WarehouseBO(w);

                        // Returning here skips the sort, the reassignment and the refresh. When
                        // `TransferedItems` already existed, warehouses added to it before this
                        // point remain in that same list.
                        if (!wh.ensureLoaded()) return;

                        lst.Add(new WarehouseDisplay(wh));
                    }
                    // The list is sorted by name and assigned through the setter, which stores it
                    // as the grid's data source.
                    TransferedItems = lst.OrderBy(b => b.WarehouseName).ToList();
                    userWarehouseProductListCTRL.RefreshData();
                    userWarehouseProductListCTRL.RefreshExpansionIndicators();
                }
            }
            catch (Exception exc) {
                AppSession.showErrorMessage(exc);
            }
        }

        private void AddInferiorWarehouses() {
            try {
                // Inferior warehouses of the source are listed by name, without the source itself.
                // When a list already exists, only warehouses not yet present are appended at its
                // end. Example: existing [C] plus inferiors A and C gives [C, A].
                List<WarehouseBO> list = new WarehouseBO(Warehouse).GetInferiorWarehouses();
                IEnumerable<WarehouseDisplay> wdlst = WarehouseDisplay.GetDisplayList(list).OrderBy(w=> w.WarehouseName).ToList();
                if (TransferedItems == null)
                    TransferedItems = new List<WarehouseDisplay>(wdlst.Where(w => w.Warehouse.Values.Id != Warehouse.Id));
                else
                    TransferedItems.AddRange(wdlst.Where(w => w.Warehouse.Values.Id != Warehouse.Id && !TransferedItems.Exists(delegate(WarehouseDisplay i) { return i.Warehouse.Values.Id == w.Warehouse.Values.Id; })));
                userWarehouseProductListCTRL.RefreshData();
                userWarehouseProductListCTRL.RefreshExpansionIndicators();
            }
            catch (Exception exc) {
                AppSession.showErrorMessage(exc);
            }

        }

        /// <summary>
        /// Does nothing when either list is null. For each destination, a picked batch found by
        /// `Equals` has its `TransferAmount` increased. Otherwise a clone is added, so destinations
        /// never share one batch instance. Example: the destination has X with 3, and X is picked
        /// with 2; the result is X with 5.
        /// </summary>
        private static void MergeProducts(IEnumerable<WarehouseDisplay> pUsersList, IEnumerable<ProductBatchDisplay> pProductList) {
            if (pUsersList == null || pProductList == null) return;
            foreach (WarehouseDisplay tmp in pUsersList) {
                foreach (ProductBatchDisplay pbDisplay in pProductList) {
                    ProductBatchDisplay vo = pbDisplay;
                    ProductBatchDisplay foundItem = tmp.ProductBatches.Find(
                            delegate(ProductBatchDisplay b) { return b.Equals(vo); });

                    if (foundItem == null) {
                        tmp.ProductBatches.Add(pbDisplay.Clone());
                    }
                    else {
                        foundItem.TransferAmount += pbDisplay.TransferAmount;
                    }
                }
            }
        }
        /// <summary>
        /// Keys are those of the designer's button tools; any other key is ignored.
        /// </summary>
        private void utmTransfer_ToolClick(object sender, ToolClickEventArgs e) {
            switch (e.Tool.Key) {
                case "whcmdChoose":
                    ShowProductPicker(false);
                    break;
                case "whcmdAddInfWh":
                    AddInferiorWarehouses();
                    break;
                case "whcmdTransferSelected":
                    ShowProductPicker(true);
                    break;
                case "whcmdDelete":
                    userWarehouseProductListCTRL.deleteSelected();
                    break;
                case "whcmdAddWh":
                    ShowWHPicker();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// `cmdOK` carries `DialogResult.OK` from the designer, so the form closes after this
        /// handler unless it is reset to `None`.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e) {
            if (ValidateData() == true) {
                Proceed();
            } else {
                DialogResult = DialogResult.None;
            }
        }

        private void Proceed() {
            try {
                // Only destinations holding at least one batch are sent. Empty ones were already
                // confirmed by the user in `ValidateData`.
                IEnumerable<WarehouseBO> lst = WarehouseDisplay.GetWarehouseList(TransferedItems)
                    .FindAll(delegate(WarehouseBO w) { return w.ProductBatches.Count > 0; });
                List < string >errors;
                // The call gets the current user, the note text and whether the user may transfer
                // without a reference code. It returns success, and any messages come back through
                // `errors`.
                if (MaintainWarehouseTransactionBO.MakeMultiTransfer(Warehouse, lst, AppSession.Instance.CurrentUser.Values, tbDescription.Text,
                   AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.TransferWithoutRefCode),out errors
                  )) {
                    // The notification checks run only after a successful transfer.
                    WarehouseTransactionNotification.CheckWFCTransactions();
                    WarehouseTransactionDistributionNotification.CheckDaysOnStock();
                } else {
                    if (errors != null) {
                        // Each error message is put on its own line.
                        AppMessageBox.Show(errors.Aggregate(string.Empty, new Func<string,string,string>((string agg, string next) => { return agg + next + "\n"; })), SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    DialogResult = DialogResult.None;
                }
            }
            catch (Exception exc) {
                AppSession.showErrorMessage(exc);
                DialogResult = DialogResult.None;
            }
        }

        private bool ValidateData() {
            if (TransferedItems == null) {
                AppMessageBox.Show(SharedStringsHelper.Text("whmbNothing", "Nothing is transmitted"));
                return false;
            }
            // Counts destinations that have no batch with a positive amount. Example: A has 0 and
            // 2, B has only 0; the count is 1 and the user is asked whether to go on.
            int ammount = TransferedItems.FindAll(delegate(WarehouseDisplay w) { return !w.ProductBatches.Exists(delegate(ProductBatchDisplay b) { return b.TransferAmount > 0;}); }).Count;
            if ( ammount> 0 && AppMessageBox.Show(String.Format(SharedStringsHelper.Text("whmbSomeHaveNothing", "Some warehouses ({0}) have nothing to be transmitted. Do you want to proceed anyway?"), ammount), string.Empty, MessageBoxButtons.YesNo) == DialogResult.No) {
                return false;
            }

            // Without a product list, the negative-amount and stock checks are skipped and the
            // data counts as valid.
            if (ProductList == null) {
                return true;
            }

            if (TransferedItems.Exists(w => w.ProductBatches.Exists(delegate(ProductBatchDisplay b) { return b.TransferAmount < 0; }))) {
                AppMessageBox.Show(SharedStringsHelper.Text("whMsgNegativeValue", "You can not transfer negative value"));
                return false;
            }

            // Stock is read from the source warehouse to compare against the requested totals.
            WarehouseBO wareHouse = new WarehouseBO(Warehouse);
            List<ProductBatchVO> oProductList = wareHouse.GetProductList();
            bool invalidProducts = false;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            //for each productbatch in the warehouse that contains all the productbatches 
            //check if the sum of transferamounts is bigger than available amount
            foreach (ProductBatchVO vo in oProductList) {
                ProductBatchVO batch1 = vo;
                // Totals the transfer amount of this batch across all destinations, matched with
                // `IsEqual`. Example: stock 10, A asks 6 and B asks 5; the sum is 11, which is
                // over 10, so the product name is reported.
                int sum = TransferedItems.Select(destWarehouse => destWarehouse.ProductBatches.
                    Find(delegate(ProductBatchDisplay b) { return b.IsEqual(batch1); })).
                    Where(destBatch => destBatch != null).Sum(destBatch => destBatch.TransferAmount);
                if (sum != 0 && sum > vo.Amount) {
                    // Product names are joined with commas for the single message below.
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append(vo.Product.ProductName);
                    invalidProducts = true;
                }
            }
            if (invalidProducts) {
                AppMessageBox.Show(String.Format(SharedStringsHelper.Text("whMsgOverValueForProducts", "You cannot transfer more items than you have on your warehouse for products: {0}"), sb.ToString()));
                return false;
            }
            return true;
        }
        private void utmTransfer_ToolbarModified(object sender, ToolbarModifiedEventArgs e) {
            // Saves the layout so that `loadToolbarPositions` restores it the next time the form
            // opens.
            saveToolbarPositions(utmTransfer, e);
        }
        #endregion
    }
}
