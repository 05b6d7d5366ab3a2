/*
 * Runs a modal dialog that moves product batches out of a warehouse to a chosen recipient (a
 * person, institution, other warehouse or activity), or into it when the stock-in option is shown
 * and checked, and can reopen an existing transaction for editing. The recipient area holds a type
 * selector and view controls that are built on first use and stacked in one group box; _dstType
 * and _dstObject decide which one is shown, and a null _dstObject always brings back the selector.
 * Products are chosen in a separate picker form and merged into the grid's list, whose
 * TransferAmount values drive the totals and the transaction. On OK, PrepareTransaction checks the
 * target and amounts and builds or updates the transaction, and Proceed then saves it, or deletes
 * it when an edited transaction is left with no items. Warehouse must be set before products are
 * picked or PopulateTransaction is called, since both read that warehouse's product list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using dalnetix.Client.Win.App.Controls.Warehouse;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using ImprovedPanel = welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    public class WarehouseTransferFRM : AppBaseForm
	{
        /// <summary>
        /// Kind of recipient currently chosen; it decides which view control
        /// getRelatedObjectControl returns and which view GetTarget reads.
        /// </summary>
        private WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType _dstType;
        /// <summary>
        /// Chosen recipient's value object, or null when none is chosen. While a browse dialog is
        /// open it holds an empty object of the chosen type, so that the matching view control is
        /// shown instead of the selector.
        /// </summary>
        private IValueObject _dstObject;
        private PersonViewCTRL relObjViewPerson;
        private TelsaVio.Client.Win.App.Controls.InstitutionViewCTRL relObjViewInstitution;
        private WHRelatedObjectTypeSelectorCTRL relObjViewSelector;
        private WarehouseViewCTRL relObjViewWarehouse;
        private ActivityViewCTRL relObjViewActivity;
        private WarehouseVO _currentWarehouse;
        /// <summary>
        /// Stays false until the first confirmed product pick; only after that do grid cell changes
        /// refresh the total labels.
        /// </summary>
        private bool showInfoLabels;
        private DateTime _transferDate;
        /// <summary>
        /// Transaction being edited, set by PopulateTransaction. When it is not null, OK updates
        /// this transaction instead of creating a new one, and an empty product list deletes it.
        /// </summary>
        private WarehouseTransactionVO _existingTransaction;

        /// <summary>
        /// Designer container that owns the panels built in InitializeComponent; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ImprovedPanel panCommands;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private ImprovedPanel panHeader;
        private Infragistics.Win.Misc.UltraGroupBox whgrpTransferDetail;
        private Infragistics.Win.Misc.UltraGroupBox whgrpTransferProducts;
        private ImprovedPanel pnlProducts;
        private WarehouseProductListWithItemsCTRL warehouseProductListCTRL;
        private Infragistics.Win.Misc.UltraGroupBox whgrpSummary;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraLabel whlblDesc2;
        private Infragistics.Win.Misc.UltraLabel whlbDesc1;
        private Infragistics.Win.Misc.UltraLabel lbInfo2;
        private Infragistics.Win.Misc.UltraLabel lbInfo1;
        private Infragistics.Win.Misc.UltraLabel whlblTrnNoValue;
        private Infragistics.Win.Misc.UltraLabel whTransNumber;
        private ImprovedPanel panTop;
        private Infragistics.Win.Misc.UltraGroupBox grpWHActions;
        private Infragistics.Win.Misc.UltraButton btnTransfer;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo calTransferDate;
        private Infragistics.Win.Misc.UltraLabel lblTransferDate;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbDescription;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbStockIn;

        public WarehouseTransferFRM()
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }

        /// <summary>
        /// Code setup run after the designer layout. It must call showRelatedObjectDetail here,
        /// while _dstObject is still null, because that call creates relObjViewSelector, and
        /// UpdateButtonState and cbStockIn_CheckedChanged both use the selector without a null
        /// check.
        /// </summary>
        private void InitializeComponents()
        {
            // The stock-in checkbox stays hidden until a caller sets AllowStockIn to true.
            cbStockIn.Visible = false;

            this.warehouseProductListCTRL.CurrentCellChanged += ProductListRowChanged;
            // Puts the product grid into edit mode so that the user can type transfer amounts
            // straight into its rows.
            this.warehouseProductListCTRL.Edit();
            this.localizeFormControls(this);
            this.Text = SharedStringsHelper.Text("whTransferFRM", "Warehouse Transfer");

            this.showRelatedObjectDetail();
            WinFormStyleHelper.Instance.LoadResources(this);
            this.Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");

            // Setting the property also writes the date into the calendar and into the activity
            // view, if that view has been created, so all three start out at today.
            TransferDate = DateTime.Today;

            if (!AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().AllowTranferToTheFuture)
            {
                // Limits the calendar to today when the module setting forbids transfers with a
                // future date.
                calTransferDate.CalendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo { MaxDate = DateTime.Today };
            }

            // The summary box is shown only to users with the add-custodian role and can be edited
            // only by users with the remove-custodian role, so a user may see the box and still be
            // unable to change it.
            whgrpSummary.Visible = AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Warehouse, welvolor.dalnetix.Core.Values.ActionType.WH_TR_ADD_CUSTODE_FOR_STOCK_OUT);
            whgrpSummary.Enabled = AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Warehouse, welvolor.dalnetix.Core.Values.ActionType.WH_TR_REMOVE_CUSTODE_FOR_STOCK_OUT);
        }

        /// <summary>
        /// Source warehouse. Setting it also recomputes which recipient types the selector offers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WarehouseVO Warehouse
        {
            get { return _currentWarehouse; }
            set
            {
                _currentWarehouse = value;
                UpdateButtonState();
            }
        }

        /// <summary>
        /// The checkbox's visibility doubles as the stock-in flag, so there is no separate field to
        /// keep in step.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowStockIn { get { return cbStockIn.Visible; } set { cbStockIn.Visible = value; } }


        /// <summary>
        /// Keeps the transfer date field, the calendar and the activity view's date the same;
        /// activities are browsed and loaded for this date.
        /// </summary>
        private DateTime TransferDate
        {
            get { return _transferDate; }
            set
            {
                _transferDate = value;
                calTransferDate.Value = TransferDate;

                if (this.relObjViewActivity != null)
                {
                    this.relObjViewActivity.ActivityDate = value;
                }
            }
        }

        /// <summary>
        /// Copies the date the user picked back into TransferDate, which then passes it on to the
        /// activity view.
        /// </summary>
        private void calTransferDate_ValueChanged(object sender, EventArgs e)
        {
            TransferDate = (DateTime)calTransferDate.Value;
        }

        /// <summary>
        /// Redraws the totals after a grid edit. The "#,###" format shows a total of 0 as an empty
        /// string (1234 shows as "1,234"), while the price format always keeps two decimals (0
        /// shows as "0.00"). Separators follow the current culture.
        /// </summary>
        private void ProductListRowChanged(Object o, EventArgs e)
        {
            if (this.showInfoLabels)
            {
                this.whlbDesc1.Visible = true;
                this.whlblDesc2.Visible = true;
                this.lbInfo1.Text = warehouseProductListCTRL.TotalAmount.ToString("#,###");
                this.lbInfo2.Text = warehouseProductListCTRL.TotalPrice.ToString("#,##0.00");
            }
        }
        /// <summary>
        /// Reads the recipient again from the view control for the current _dstType, so whatever
        /// that view now holds is used. Returns null when the view was never created or holds no
        /// entity.
        /// </summary>
        private IValueObject GetTarget()
        {
            switch (this._dstType)
            {
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Person:
                    if (relObjViewPerson != null && this.relObjViewPerson.Person != null)
                    {
                        return this.relObjViewPerson.Person.Values;
                    }
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Institution:
                    if (relObjViewInstitution != null && this.relObjViewInstitution.Institution != null)
                    {
                        return this.relObjViewInstitution.Institution.Values;
                    }
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Warehouse:
                    if (relObjViewWarehouse != null && this.relObjViewWarehouse.Warehouse != null)
                    {
                        return this.relObjViewWarehouse.Warehouse.Values;
                    }
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Activity:
                    if (relObjViewActivity != null && this.relObjViewActivity.Activity != null)
                    {
                        return this.relObjViewActivity.Activity.Values;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns the control that the recipient area should show, creating it on first request
        /// and docking it to fill whwgrpTransferDetail. A null _dstObject always yields the
        /// selector whatever _dstType says. Each view is created once with change and remove
        /// buttons, and its remove request clears the recipient.
        /// </summary>
        private AppBaseUserControl getRelatedObjectControl()
        {
            if (this._dstObject == null)
            {
                if (this.relObjViewSelector == null)
                {
                    this.relObjViewSelector = new WHRelatedObjectTypeSelectorCTRL();
                    this.relObjViewSelector.Parent = this.whgrpTransferDetail;
                    this.relObjViewSelector.Dock = DockStyle.Fill;
                    this.relObjViewSelector.OnTypeSelectedMessageHandler += relObjViewSelector_OnTypeSelected;
                }
                return this.relObjViewSelector;
            }
            else if (this._dstType == WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Person)
            {
                if (this.relObjViewPerson == null)
                {
                    this.relObjViewPerson = new PersonViewCTRL();
                    this.relObjViewPerson.Parent = this.whgrpTransferDetail;
                    this.relObjViewPerson.Dock = DockStyle.Fill;
                    this.relObjViewPerson.DisplayChangeButton = true;
                    this.relObjViewPerson.DisplayRemoveButton = true;
                    this.relObjViewPerson.OnRemoveRequestMessageHandler += OnRemoveRequestMessageHandler;
                }
                return this.relObjViewPerson;
            }
            else if (this._dstType == WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Institution)
            {
                if (this.relObjViewInstitution == null)
                {
                    this.relObjViewInstitution = new TelsaVio.Client.Win.App.Controls.InstitutionViewCTRL();
                    this.relObjViewInstitution.Parent = this.whgrpTransferDetail;
                    this.relObjViewInstitution.Dock = DockStyle.Fill;
                    this.relObjViewInstitution.DisplayChangeButton = true;
                    this.relObjViewInstitution.DisplayRemoveButton = true;
                    this.relObjViewInstitution.OnRemoveRequestMessageHandler += OnRemoveRequestMessageHandler;
                }
                return this.relObjViewInstitution;
            }
            else if (this._dstType == WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Warehouse)
            {
                if (this.relObjViewWarehouse == null)
                {
                    this.relObjViewWarehouse = new WarehouseViewCTRL();
                    this.relObjViewWarehouse.Parent = this.whgrpTransferDetail;
                    this.relObjViewWarehouse.Dock = DockStyle.Fill;
                    this.relObjViewWarehouse.DisplayChangeButton = true;
                    this.relObjViewWarehouse.DisplayRemoveButton = true;
                    this.relObjViewWarehouse.OnRemoveRequestMessageHandler += OnRemoveRequestMessageHandler;
                }
                return this.relObjViewWarehouse;
            }
            else if (this._dstType == WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Activity)
            {
                if (this.relObjViewActivity == null)
                {
                    this.relObjViewActivity = new ActivityViewCTRL();
                    this.relObjViewActivity.Parent = this.whgrpTransferDetail;
                    this.relObjViewActivity.Dock = DockStyle.Fill;
                    // A new activity view starts with the form's current transfer date, because
                    // activities are listed for that date.
                    this.relObjViewActivity.ActivityDate = TransferDate;
                    this.relObjViewActivity.DisplayChangeButton = true;
                    this.relObjViewActivity.DisplayRemoveButton = true;
                    this.relObjViewActivity.OnRemoveRequestMessageHandler += OnRemoveRequestMessageHandler;
                }
                return this.relObjViewActivity;
            }
            // Reached only when _dstType matches none of the four kinds handled above.
            return this.relObjViewSelector;
        }
        /// <summary>
        /// Raised by the change and remove buttons of any recipient view. It clears the recipient
        /// so that showRelatedObjectDetail goes back to the type selector.
        /// </summary>
        private void OnRemoveRequestMessageHandler(Object sender, EventArgs e)
        {
            this._dstObject = null;
            this.showRelatedObjectDetail();
        }
        /// <summary>
        /// All recipient controls share one parent and fill the same space, so the control chosen
        /// by getRelatedObjectControl is shown by bringing it to the front. Controls that were
        /// shown earlier stay behind it and are not hidden.
        /// </summary>
        private void showRelatedObjectDetail()
        {
            object itm = getRelatedObjectControl();
            if (itm.GetType() == typeof(WHRelatedObjectTypeSelectorCTRL))
            {
                this.relObjViewSelector.Visible = true;
                this.relObjViewSelector.BringToFront();
            }
            else if (itm.GetType() == typeof(PersonViewCTRL))
            {
                this.relObjViewPerson.Visible = true;
                this.relObjViewPerson.BringToFront();
            }
            else if (itm.GetType() == typeof(TelsaVio.Client.Win.App.Controls.InstitutionViewCTRL))
            {
                this.relObjViewInstitution.Visible = true;
                this.relObjViewInstitution.BringToFront();
            }
            else if (itm is WarehouseViewCTRL)
            {
                this.relObjViewWarehouse.Visible = true;
                this.relObjViewWarehouse.BringToFront();
            }
            else if (itm is ActivityViewCTRL)
            {
                this.relObjViewActivity.Visible = true;
                this.relObjViewActivity.BringToFront();
            }
        }
        /// <summary>
        /// Works out which recipient kinds the selector offers. Persons are always offered.
        /// Institutions depend on a module setting, other warehouses are offered only when stock in
        /// is not checked and the setting allows it, and activities only when at least one
        /// stock-out activity type is set up.
        /// </summary>
        private void UpdateButtonState()
        {
            relObjViewSelector.PersonEnabled = true;
            relObjViewSelector.InstitutionEnabled = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().AllowTransactionOnInstitution;
            relObjViewSelector.WarehouseEnabled = !cbStockIn.Checked && AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().AllowTransferBetweenWarehouses;
            relObjViewSelector.ActivityEnabled = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().StockOutActivityTypesList.Any();
        }

        /// <summary>
        /// For the chosen kind: sets a placeholder so the matching view appears, opens that view's
        /// browse dialog, then stores the browsed entity's values. If the user picks nothing it
        /// stores null, which brings back the selector. The activity branch awaits an async browse,
        /// so this handler returns to the message loop before _dstObject is final.
        /// </summary>
        private async void relObjViewSelector_OnTypeSelected(Object sender, WHRelatedObjectTypeSelectorCTRL.WHTypeSelectedEventArgs e)
        {
            switch (e.SelectedType)
            {
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Person:
                    this._dstObject = new PersonVO();
                    this._dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Person;
                    showRelatedObjectDetail();
                    // The Person branch checks the result explicitly, while the other branches get
                    // the same effect with ?. and a second showRelatedObjectDetail call.
                    this.relObjViewPerson.browsePerson();
                    if (this.relObjViewPerson.Person != null)
                    {
                        this._dstObject = this.relObjViewPerson.Person.Values;
                    }
                    else
                    {
                        this._dstObject = null;
                        this.showRelatedObjectDetail();
                    }
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Institution:
                    this._dstObject = new InstitutionVO();
                    this._dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Institution;
                    this.showRelatedObjectDetail();
                    this.relObjViewInstitution.browseInstitution();
                    this._dstObject = relObjViewInstitution.Institution?.Values;
                    this.showRelatedObjectDetail();
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Activity:
                    this._dstObject = new ActivityVO();
                    this._dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Activity;
                    this.showRelatedObjectDetail();
                    // The activity view is refreshed with the current date before browsing,
                    // because the user may have changed the date since the view was created.
                    this.relObjViewActivity.ActivityDate = TransferDate;
                    await this.relObjViewActivity.BrowseActivitiesAsync();
                    this._dstObject = this.relObjViewActivity.Activity?.Values;
                    this.showRelatedObjectDetail();
                    break;
                case WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Warehouse:
                    this._dstObject = new WarehouseVO();
                    this._dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Warehouse;
                    this.showRelatedObjectDetail();
                    this.relObjViewWarehouse.BrowseWarehouses();
                    this._dstObject = relObjViewWarehouse.Warehouse?.Values;
                    this.showRelatedObjectDetail();
                    break;
            }
        }
        /// <summary>
        /// Opens the product picker on the source warehouse's stock. Amounts are checked against
        /// stock except for stock in, and new products can be added only for stock in on a central
        /// warehouse. Any exception is shown as an error message and leaves the grid as it was.
        /// </summary>
        private void ShowProductPicker()
        {
            try
            {
                ProductItemPickerFRM pForm = new ProductItemPickerFRM();
                pForm.StartPosition = FormStartPosition.CenterScreen;
                pForm.BringToFront();
                pForm.DataSource = ProductBatchDisplay
                    .GetDisplayList(new WarehouseBO(this.Warehouse).GetProductList())
                    .ToList();
                pForm.CheckAmount = !cbStockIn.Checked;
                pForm.AllowAddProduct = cbStockIn.Checked && new WarehouseBO(this.Warehouse).IsCentral();

                if (pForm.ShowDialog() == DialogResult.OK)
                {
                    foreach (ProductBatchDisplay product in pForm.Selected)
                    {
                        var batch1 = product;
                        // Batches already in the grid are merged rather than listed twice. For
                        // example, a batch with TransferAmount 3 that is picked again with 2 ends
                        // up as one row with 5.
                        var old = this.Products?.Find(p => p.Equals(batch1));
                        if (old == null)
                        {
                            this.Products.Add(product);
                        }
                        else
                        {
                            old.TransferAmount += product.TransferAmount;
                        }
                    }
                    this.warehouseProductListCTRL.RefreshData();
                    // From here on, grid edits also refresh the totals through
                    // ProductListRowChanged.
                    this.showInfoLabels = true;
                    whlbDesc1.Visible = true;
                    whlblDesc2.Visible = true;
                    lbInfo1.Text = warehouseProductListCTRL.TotalAmount.ToString("#,###");
                    lbInfo2.Text = warehouseProductListCTRL.TotalPrice.ToString("#,##0.00");
                }

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Stock in lifts the grid's stock check and rules out another warehouse as recipient. A
        /// warehouse recipient that was already chosen is dropped, and the selector is shown again.
        /// Unchecking restores the check and lets the module setting decide whether warehouses are
        /// offered again.
        /// </summary>
        private void cbStockIn_CheckedChanged(object sender, EventArgs e)
        {
            if (cbStockIn.Checked)
            {
                this.warehouseProductListCTRL.CheckAmount = false;
                relObjViewSelector.WarehouseEnabled = false;
                if (_dstObject is WarehouseVO)
                {
                    _dstObject = null;
                }

                showRelatedObjectDetail();
            }
            else
            {
                this.warehouseProductListCTRL.CheckAmount = true;
                relObjViewSelector.WarehouseEnabled = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().AllowTransferBetweenWarehouses;
            }
        }
        /// <summary>
        /// cmdOK has DialogResult set to OK, so the dialog would close after this click. Resetting
        /// it to None when preparation fails keeps the form open so the user can correct the input.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {

            WarehouseTransactionBO transaction = PrepareTransaction();
            if (transaction == null)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            Proceed(transaction);
        }

        /// <summary>
        /// A transaction that still has items is saved, and users with the bypass role skip the
        /// check-in step. One with no items can only come from an edited transaction whose lines
        /// were all removed, so it is deleted. Dynamic profiles are refreshed after either outcome.
        /// </summary>
        private void Proceed(WarehouseTransactionBO transaction)
        {
            try
            {
                if (transaction.Values.Items.Any())
                {
                    MaintainWarehouseTransactionBO.SaveTransfer(transaction, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Warehouse, welvolor.dalnetix.Core.Values.ActionType.WH_TR_US_BYPASS_ON_CHECKIN));
                }
                else
                {
                    transaction.Delete(AppSession.Instance.CurrentUser.Values);
                }
                // Errors are shown but not rethrown, and DialogResult is cleared, so the dialog
                // stays open after a failed save.
                AppSession.Instance.RefreshDynamicProfiles();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Prepares a warehouse transaction object based on the provided data.
        /// </summary>
        /// <returns> Returns a <see cref="WarehouseTransactionBO"/> object representing the prepared transaction, or null if validation fails.</returns>
        private WarehouseTransactionBO PrepareTransaction()
        {
            // When a target is chosen, it is read again from the view control, so whatever the
            // user last browsed is used, not the placeholder.
            if (_dstObject != null)
            {
                // If no view holds an entity any more, this becomes null and the "not chosen
                // target" message below is shown.
                _dstObject = GetTarget();
            }

            if (this._dstObject == null)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("whmbNotTarget", "Is not chosen target"));
                return null;
            }

            List<ProductBatchVO> products = null;
            if (this.Products != null)
            {
                // The stock limit applies only to outgoing transfers. For example, TransferAmount
                // 5 against Amount 3 is rejected, while a stock in may bring any amount.
                if (!cbStockIn.Checked)
                {             
                    // Validate transfer amount
                    if (Products.Any(p => p.TransferAmount > 0 && p.Amount < p.TransferAmount))
                    {
                        AppMessageBox.Show(SharedStringsHelper.Text("whMsgOverValue", "You cannot transfer more items than you have in your Warehouse"));
                        return null;
                    }
                }

                // Only rows with a positive TransferAmount become transaction lines. Rows with 0
                // stay in the grid but are left out.
                products = Products
                .Where(p => p.TransferAmount > 0)
                .Select(p => p.GetTransferBatch())
                .ToList();
            }

            if (products == null || !products.Any())
            {
                // An edited transaction with no lines left is returned with its items cleared, so
                // that Proceed deletes it instead of showing "Nothing is transmitted".
                if (_existingTransaction != null)
                {
                    this._existingTransaction.Items.Clear();
                    return new WarehouseTransactionBO(_existingTransaction);
                }
                AppMessageBox.Show(SharedStringsHelper.Text("whmbNothing", "Nothing is transmitted"));
                return null;
            }
            else
            {
                return PrepareTransaction(_dstObject, products, _existingTransaction, this.Warehouse, (DateTime)calTransferDate.Value, tbDescription.Text, cbStockIn.Checked);
            }
        }

        /// <summary>
        /// Builds a new transfer, or updates existingTransaction when one is given; both paths
        /// report validation errors through messages. A null result means the caller should stop.
        /// The date and the transaction-number prompts appear here, before the save in Proceed.
        /// </summary>
        public static WarehouseTransactionBO PrepareTransaction(IValueObject target, List<ProductBatchVO> selectedItems, WarehouseTransactionVO existingTransaction, WarehouseVO warehouse, DateTime transferDate, string description, bool isStockIn = false)
        {
            IEnumerable<string> messages;
            var transaction = existingTransaction == null ?
                MaintainWarehouseTransactionBO.PrepareTransfer(warehouse, target, selectedItems, AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.CurrentUser.Values, out messages, transferDate, description, isStockIn) :
                MaintainWarehouseTransactionBO.UpdateTransfer(existingTransaction, target, selectedItems, AppSession.Instance.DataOwnerUser.Values, transferDate, out messages);

            if (transaction == null)
            {
                if (messages != null)
                {
                    // Each message is followed by a newline, so ["A","B"] is shown as "A\nB\n" in
                    // a single error box. If no messages are returned, it returns null without
                    // showing anything.
                    AppMessageBox.Show(messages.Aggregate(string.Empty, (agg, next) => agg + next + "\n"), SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }

            // The first open schedule day of the warehouse owner marks the boundary. Any transfer
            // date before it falls on a closed day. For example, a first open day on the 10th and
            // a transfer dated the 8th gives CompareTo > 0 and asks for confirmation.
            var closedDay = new ScheduleDayBO().findFirstOpenForUser(warehouse.Owner);
            if (closedDay != null)
            {
                if (closedDay.Date.CompareTo(transferDate) > 0)
                {
                    if (AppMessageBox.Show(SharedStringsHelper.Text("msgWHTransferCloseDayWarning", "Transfer date is already closed. Are you sure you want to continue?"), SharedStringsHelper.Text("capWarning", "Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return null;
                    }
                }
            }

            // Only stock-out transactions show their number, and only when the module setting asks
            // for it.
            if (AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().ShowTransactionID && transaction.Values.Operation.Type == OperationType.StockOut)
            {
                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("whMsgTrnNoCreated", "You have created transaction with number: '{0}'"), transaction.Values.TrnNo), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return transaction;
        }

        /// <summary>
        /// The grid's own list. Picks and PopulateTransaction change these objects in place, and
        /// PrepareTransaction reads the TransferAmount values from them.
        /// </summary>
        private List<ProductBatchDisplay> Products
        {
            get
            {
                return this.warehouseProductListCTRL.DataSource;
            }
        }

        /// <summary>
        /// Opens the product picker so the user can add batches to the transfer list.
        /// </summary>
        private void btnTransfer_Click(object sender, EventArgs e)
        {
            ShowProductPicker();
        }

        /// <summary>
        /// Initializes the form with the given parameters.
        /// </summary>
        /// <param name="parameters">
        /// Expected parameters:
        /// - <see cref="DateTime"/>: The transfer date.
        /// - <see cref="bool"/>: Whether stock in is allowed.
        /// - <see cref="WarehouseVO"/>: The warehouse to transfer from/to.
        /// - <see cref="PersonBO"/> or <see cref="InstitutionBO"/>: The target for the transfer.
        /// - <see cref="WhTransactionTargetVO"/>: The transfer target.
        /// </param>
        public override void InitializeForm(params object[] parameters)
        {
            // Calling it with no parameters keeps the defaults from the constructor.
            if (parameters.Length == 0)
            {
                return;
            }

            // Each parameter is matched by its runtime type and applied in the order given. Types
            // that match no branch are ignored.
            foreach (var param in parameters)
            {
                if (param is DateTime time)
                {
                    TransferDate = time;
                    // A given date is fixed: the calendar and its label are hidden, so the user
                    // cannot change it.
                    calTransferDate.Visible = false;
                    lblTransferDate.Visible = false;
                }
                else if (param is bool stockIn)
                {
                    AllowStockIn = stockIn;
                }
                else if (param is WarehouseVO vO)
                {
                    Warehouse = vO;
                }
                else if (param is PersonBO || param is InstitutionBO)
                {
                    LoadTarget(param);
                }
                else if (param is WhTransactionTargetVO target)
                {
                    // A target that comes from a WhTransactionTargetVO is locked: its view hides
                    // the change and remove buttons.
                    LoadTarget(target.Target, disableTargetChange: true);
                }
            }
        }

        /// <summary>
        /// Loads the target of the stock transfer based on the provided target object.
        /// </summary>
        /// <param name="target">The target object, which can be a <see cref="PersonBO"/> or <see cref="PersonVO"/>, <see cref="InstitutionBO"/> or <see cref="InstitutionVO"/>, <see cref="WarehouseVO"/> or <see cref="ActivityVO"/>.</param>
        /// <param name="disableTargetChange">If true, disables the ability to change the target. Default is false.</param>
        private void LoadTarget(object target, bool disableTargetChange = false)
        {
            // For each recipient kind, _dstType and _dstObject must be set before
            // showRelatedObjectDetail, because that call creates the matching view, which the
            // following lines then fill. A target of any other type changes nothing.
            if (target is PersonBO || target is PersonVO)
            {
                _dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Person;
                var personBO = target as PersonBO ?? new PersonBO((PersonVO)target);
                var workplaces = personBO.ListAllWorkplaces(false);
                if (workplaces != null)
                {
                    // Orders the workplaces by Primary from highest to lowest and takes the first,
                    // so the person's primary workplace is chosen when there is one.
                    personBO.Workplace = new WorkplaceBO(workplaces.OrderByDescending(w => w.Primary).FirstOrDefault());
                }

                this._dstObject = personBO.Values;
                this.showRelatedObjectDetail();
                this.relObjViewPerson.Person = personBO;
                this.relObjViewPerson.DisplayChangeButton = !disableTargetChange;
                this.relObjViewPerson.DisplayRemoveButton = !disableTargetChange;
            }
            else if (target is InstitutionBO || target is InstitutionVO)
            {
                _dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Institution;
                InstitutionBO institutionBO = target as InstitutionBO ?? new InstitutionBO((InstitutionVO)target);
                _dstObject = institutionBO.Values;
                showRelatedObjectDetail();
                relObjViewInstitution.Institution = institutionBO;
                relObjViewInstitution.DisplayChangeButton = !disableTargetChange;
                relObjViewInstitution.DisplayRemoveButton = !disableTargetChange;
            }
            else if (target is WarehouseVO)
            {
                _dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Warehouse;
                _dstObject = (IValueObject)target;
                showRelatedObjectDetail();
                relObjViewWarehouse.Warehouse = new WarehouseBO((WarehouseVO)target);
                relObjViewWarehouse.DisplayChangeButton = !disableTargetChange;
                relObjViewWarehouse.DisplayRemoveButton = !disableTargetChange;
            }
            else if (target is ActivityVO)
            {
                _dstType = WHRelatedObjectTypeSelectorCTRL.WHRelatedObjectType.Activity;
                _dstObject = (IValueObject)target;
                showRelatedObjectDetail();
                relObjViewActivity.Activity = new ActivityBO((ActivityVO)target);
                // The activity view gets the current transfer date as well, so it matches the
                // calendar.
                relObjViewActivity.ActivityDate = TransferDate;
                relObjViewActivity.DisplayChangeButton = !disableTargetChange;
                relObjViewActivity.DisplayRemoveButton = !disableTargetChange;
            }
        }

        /// <summary>
        /// Loads an existing transaction into the form for editing. Warehouse must already be set,
        /// because this reads its product list. Does nothing when transaction is null.
        /// </summary>
        public void PopulateTransaction(WarehouseTransactionVO transaction)
        {
            if (transaction == null) return;

            this._existingTransaction = transaction;
            // Loads the transaction's target first, because transaction.Target.Target is read a
            // few lines below.
            new WarehouseTransactionBO(transaction).LoadTarget();
            TransferDate = (DateTime)transaction.TransferDate;
            LoadTarget(transaction.Target.Target);
            tbDescription.Text = transaction.Description;
            // Setting Checked raises cbStockIn_CheckedChanged, which sets the grid's stock check
            // and the selector's warehouse option for the loaded type.
            cbStockIn.Checked = transaction.Operation.Type == OperationType.StockIn;
            whlblTrnNoValue.Text = transaction.TrnNo;

            if (transaction.Operation.Type == OperationType.StockIn)
            {
                foreach (var item in transaction.Items)
                {
                    // Flips the sign of each item amount of a stock-in transaction in place,
                    // before the amounts are matched to grid rows.
                    item.Amount = -item.Amount;
                }
            }
            var warehouseProducts = new WarehouseBO(this.Warehouse).GetProductList();
            // Writes the transaction's item amounts into the grid rows as TransferAmount values,
            // matched against the warehouse's current product list.
            ProductBatchDisplay.UpdateTransferAmountFromTransaction(this.warehouseProductListCTRL.DataSource, transaction.Items, warehouseProducts);

            if (transaction.Status == TransactionStatus.New && transaction.Operation.Type != OperationType.StockIn)
            {
                foreach (var item in transaction.Items)
                {
                    var itemBatch = item.ProductBatch;
                    // For a New stock-out, each item's amount is added back to its batch's
                    // available amount. For example, Amount 2 plus an item of 3 gives 5, so
                    // keeping a TransferAmount of 3 passes the stock check. Single throws unless
                    // exactly one grid row matches each item.
                    this.warehouseProductListCTRL.DataSource.Single(b => b.IsEqual(itemBatch)).Amount += item.Amount;
                }
            }

            this.warehouseProductListCTRL.RefreshData();
        }

        /// <summary>
        /// Releases the designer components when the form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the recipient group, the actions group and the summary group sit side
        /// by side in the top panel, with the product grid below and the OK and Close buttons at
        /// the bottom. The calendar's fixed design-time value is replaced with today in
        /// InitializeComponents.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.panCommands = new ImprovedPanel(this.components);
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.panHeader = new ImprovedPanel(this.components);
            this.whgrpTransferProducts = new Infragistics.Win.Misc.UltraGroupBox();
            this.pnlProducts = new ImprovedPanel(this.components);
            this.warehouseProductListCTRL = new WarehouseProductListWithItemsCTRL();
            this.panTop = new ImprovedPanel(this.components);
            this.whgrpSummary = new Infragistics.Win.Misc.UltraGroupBox();
            this.whlblTrnNoValue = new Infragistics.Win.Misc.UltraLabel();
            this.whTransNumber = new Infragistics.Win.Misc.UltraLabel();
            this.lbInfo2 = new Infragistics.Win.Misc.UltraLabel();
            this.lbInfo1 = new Infragistics.Win.Misc.UltraLabel();
            this.whlblDesc2 = new Infragistics.Win.Misc.UltraLabel();
            this.whlbDesc1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.tbDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.grpWHActions = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbStockIn = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.calTransferDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblTransferDate = new Infragistics.Win.Misc.UltraLabel();
            this.btnTransfer = new Infragistics.Win.Misc.UltraButton();
            this.whgrpTransferDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.panCommands.SuspendLayout();
            this.panHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferProducts)).BeginInit();
            this.whgrpTransferProducts.SuspendLayout();
            this.pnlProducts.SuspendLayout();
            this.panTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whgrpSummary)).BeginInit();
            this.whgrpSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpWHActions)).BeginInit();
            this.grpWHActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbStockIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calTransferDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // panCommands
            // 
            this.panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panCommands.Controls.Add(this.cmdOK);
            this.panCommands.Controls.Add(this.cmdClose);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 509);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(984, 30);
            this.panCommands.TabIndex = 56;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(735, 2);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(117, 25);
            this.cmdOK.TabIndex = 48;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.CausesValidation = false;
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(859, 2);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(117, 25);
            this.cmdClose.TabIndex = 47;
            this.cmdClose.Text = "&Close";
            // 
            // panHeader
            // 
            this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panHeader.Controls.Add(this.whgrpTransferProducts);
            this.panHeader.Controls.Add(this.panTop);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(984, 509);
            this.panHeader.TabIndex = 57;
            // 
            // whgrpTransferProducts
            // 
            this.whgrpTransferProducts.Controls.Add(this.pnlProducts);
            this.whgrpTransferProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.whgrpTransferProducts.Location = new System.Drawing.Point(0, 200);
            this.whgrpTransferProducts.Name = "whgrpTransferProducts";
            this.whgrpTransferProducts.Size = new System.Drawing.Size(984, 309);
            this.whgrpTransferProducts.TabIndex = 7;
            this.whgrpTransferProducts.Text = "Moving products";
            // 
            // pnlProducts
            // 
            this.pnlProducts.Controls.Add(this.warehouseProductListCTRL);
            this.pnlProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProducts.Location = new System.Drawing.Point(3, 17);
            this.pnlProducts.Name = "pnlProducts";
            this.pnlProducts.Size = new System.Drawing.Size(978, 289);
            this.pnlProducts.TabIndex = 0;
            // 
            // warehouseProductListCTRL
            // 
            this.warehouseProductListCTRL.CheckAmount = true;
            this.warehouseProductListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warehouseProductListCTRL.IGStyleSetName = "";
            this.warehouseProductListCTRL.Location = new System.Drawing.Point(0, 0);
            this.warehouseProductListCTRL.Name = "warehouseProductListCTRL";
            this.warehouseProductListCTRL.Size = new System.Drawing.Size(978, 289);
            this.warehouseProductListCTRL.TabIndex = 0;
            // 
            // panTop
            // 
            this.panTop.BackColor = System.Drawing.Color.Transparent;
            this.panTop.Controls.Add(this.whgrpSummary);
            this.panTop.Controls.Add(this.grpWHActions);
            this.panTop.Controls.Add(this.whgrpTransferDetail);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(984, 200);
            this.panTop.TabIndex = 9;
            // 
            // whgrpSummary
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.whgrpSummary.Appearance = appearance1;
            this.whgrpSummary.Controls.Add(this.whlblTrnNoValue);
            this.whgrpSummary.Controls.Add(this.whTransNumber);
            this.whgrpSummary.Controls.Add(this.lbInfo2);
            this.whgrpSummary.Controls.Add(this.lbInfo1);
            this.whgrpSummary.Controls.Add(this.whlblDesc2);
            this.whgrpSummary.Controls.Add(this.whlbDesc1);
            this.whgrpSummary.Controls.Add(this.lblDescription);
            this.whgrpSummary.Controls.Add(this.tbDescription);
            this.whgrpSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.whgrpSummary.Location = new System.Drawing.Point(572, 0);
            this.whgrpSummary.Name = "whgrpSummary";
            this.whgrpSummary.Size = new System.Drawing.Size(412, 200);
            this.whgrpSummary.TabIndex = 8;
            this.whgrpSummary.Text = "Info";
            // 
            // whlblTrnNoValue
            // 
            this.whlblTrnNoValue.Location = new System.Drawing.Point(143, 58);
            this.whlblTrnNoValue.Name = "whlblTrnNoValue";
            this.whlblTrnNoValue.Size = new System.Drawing.Size(169, 23);
            this.whlblTrnNoValue.TabIndex = 5;
            // 
            // whTransNumber
            // 
            this.whTransNumber.Location = new System.Drawing.Point(6, 58);
            this.whTransNumber.Name = "whTransNumber";
            this.whTransNumber.Size = new System.Drawing.Size(131, 23);
            this.whTransNumber.TabIndex = 4;
            this.whTransNumber.Text = "Transaction number";
            // 
            // lbInfo2
            // 
            this.lbInfo2.Location = new System.Drawing.Point(103, 38);
            this.lbInfo2.Name = "lbInfo2";
            this.lbInfo2.Size = new System.Drawing.Size(100, 23);
            this.lbInfo2.TabIndex = 3;
            // 
            // lbInfo1
            // 
            this.lbInfo1.Location = new System.Drawing.Point(245, 20);
            this.lbInfo1.Name = "lbInfo1";
            this.lbInfo1.Size = new System.Drawing.Size(100, 23);
            this.lbInfo1.TabIndex = 2;
            // 
            // whlblDesc2
            // 
            this.whlblDesc2.Location = new System.Drawing.Point(6, 38);
            this.whlblDesc2.Name = "whlblDesc2";
            this.whlblDesc2.Size = new System.Drawing.Size(100, 23);
            this.whlblDesc2.TabIndex = 1;
            this.whlblDesc2.Text = "Total price";
            this.whlblDesc2.Visible = false;
            // 
            // whlbDesc1
            // 
            this.whlbDesc1.Location = new System.Drawing.Point(6, 20);
            this.whlbDesc1.Name = "whlbDesc1";
            this.whlbDesc1.Size = new System.Drawing.Size(233, 23);
            this.whlbDesc1.TabIndex = 0;
            this.whlbDesc1.Text = "The total number of products moved";
            this.whlbDesc1.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblDescription.Location = new System.Drawing.Point(3, 111);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(406, 23);
            this.lblDescription.TabIndex = 6;
            this.lblDescription.Text = "Description";
            // 
            // tbDescription
            // 
            this.tbDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbDescription.Location = new System.Drawing.Point(3, 134);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(406, 63);
            this.tbDescription.TabIndex = 7;
            // 
            // grpWHActions
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.grpWHActions.Appearance = appearance2;
            this.grpWHActions.Controls.Add(this.cbStockIn);
            this.grpWHActions.Controls.Add(this.calTransferDate);
            this.grpWHActions.Controls.Add(this.lblTransferDate);
            this.grpWHActions.Controls.Add(this.btnTransfer);
            this.grpWHActions.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpWHActions.Location = new System.Drawing.Point(400, 0);
            this.grpWHActions.Name = "grpWHActions";
            this.grpWHActions.Size = new System.Drawing.Size(172, 200);
            this.grpWHActions.TabIndex = 9;
            this.grpWHActions.Text = "Actions";
            // 
            // cbStockIn
            // 
            this.cbStockIn.Location = new System.Drawing.Point(8, 133);
            this.cbStockIn.Name = "cbStockIn";
            this.cbStockIn.Size = new System.Drawing.Size(157, 20);
            this.cbStockIn.TabIndex = 3;
            this.cbStockIn.Text = "StockIn";
            this.cbStockIn.CheckedChanged += new System.EventHandler(this.cbStockIn_CheckedChanged);
            // 
            // calTransferDate
            // 
            this.calTransferDate.DateButtons.Add(dateButton1);
            this.calTransferDate.Location = new System.Drawing.Point(8, 91);
            this.calTransferDate.Name = "calTransferDate";
            this.calTransferDate.NonAutoSizeHeight = 21;
            this.calTransferDate.Size = new System.Drawing.Size(121, 21);
            this.calTransferDate.TabIndex = 2;
            this.calTransferDate.Value = new System.DateTime(2011, 9, 19, 0, 0, 0, 0);
            this.calTransferDate.ValueChanged += new System.EventHandler(this.calTransferDate_ValueChanged);
            // 
            // lblTransferDate
            // 
            this.lblTransferDate.Location = new System.Drawing.Point(6, 65);
            this.lblTransferDate.Name = "lblTransferDate";
            this.lblTransferDate.Size = new System.Drawing.Size(100, 23);
            this.lblTransferDate.TabIndex = 1;
            this.lblTransferDate.Text = "Transfer date:";
            // 
            // btnTransfer
            // 
            this.btnTransfer.Location = new System.Drawing.Point(8, 20);
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Size = new System.Drawing.Size(157, 32);
            this.btnTransfer.TabIndex = 0;
            this.btnTransfer.Text = "Transfer";
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);
            // 
            // whgrpTransferDetail
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.whgrpTransferDetail.Appearance = appearance3;
            this.whgrpTransferDetail.Dock = System.Windows.Forms.DockStyle.Left;
            this.whgrpTransferDetail.Location = new System.Drawing.Point(0, 0);
            this.whgrpTransferDetail.Name = "whgrpTransferDetail";
            this.whgrpTransferDetail.Size = new System.Drawing.Size(400, 200);
            this.whgrpTransferDetail.TabIndex = 6;
            this.whgrpTransferDetail.Text = "Recipient";
            // 
            // WarehouseTransferFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 539);
            this.Controls.Add(this.panHeader);
            this.Controls.Add(this.panCommands);
            this.Name = "WarehouseTransferFRM";
            this.Text = "WarehouseTransferFRM";
            this.panCommands.ResumeLayout(false);
            this.panHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferProducts)).EndInit();
            this.whgrpTransferProducts.ResumeLayout(false);
            this.pnlProducts.ResumeLayout(false);
            this.panTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.whgrpSummary)).EndInit();
            this.whgrpSummary.ResumeLayout(false);
            this.whgrpSummary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpWHActions)).EndInit();
            this.grpWHActions.ResumeLayout(false);
            this.grpWHActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbStockIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calTransferDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferDetail)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
