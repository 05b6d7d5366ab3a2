/*
 * Fills the transfer-order detail control's editors, combo lists, toolbar and grid filter
 * settings, then applies the current user's rights once an order is loaded. InitializeComponents
 * sets default dates and note text and loads the combos from the session, the module settings
 * object MS and static type lists. It then calls InitializeToolBarManagers, which adds Data
 * toolbar tools according to roles and settings and forwards the state-machine toolbar's shift
 * requests to ExecuteFSMcommand. LoadRights reads the rights for the order's current state and
 * owner, aborts the parent form when neither View nor Edit is granted, and otherwise switches the
 * editors and the product-row filter between edit and read-only modes. LoadNextStates and
 * LoadRights dereference TOinstance and _stateMachineToolbar, and _stateMachineToolbar is created
 * only in InitializeToolBarManagers, so initialization must run before either of them.
 */
using System.Collections.Generic;
using dalnetix.Client.Smart.Shared;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Core;
using dalnetix.Core.Objects.Warehouse;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Core.Values;
using SharedResources = dalnetix.Client.Win.SharedResources;
using StyledMessageBoxButton = welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxButton;
using StyledMessageBoxImage = welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxImage;

using StateMachineToolbar = welvolor.dalnetix.Client.Win.App.Controls.StateMachineToolbar;
namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        void InitializeComponents()
        {
            // Returning here lets the designer render the control without touching the session,
            // module settings or the service locator that the rest of the method needs.
            if (IsDesignMode) return;

            // The order date takes today's date with the time part stripped. The ship date also
            // defaults to today unless that default is switched off, in which case its value is
            // set to null so the user must pick one.
            this.dteDate.DateTime = DateTime.Now.Date;
            if (!MS.DisableDefaulTodayOnShipDate)
                dteShipping.DateTime = DateTime.Today;
            else
                dteShipping.Value = null;
            // The default note is read from shared strings under this key, with the second
            // argument as the fallback text.
            teNote.Text = SharedStringsHelper.Text("TO_Implicit_Note", "Your note...");
            LoadDistributors();

            // Only warehouses assigned to the current data-owner user are offered. A null result
            // leaves the combo empty instead of failing, and each item's DataValue is the row's
            // Values object, not its name.
            var tList = WarehouseBO.GetAssignedWarehouses(AppSession.Instance.DataOwnerUser.Values);
            if (tList != null)
                foreach (var row in tList)
                {
                    var item = new ValueListItem() { DisplayText = row.WarehouseName, DataValue = row.Values };
                    this.cmbWarehouse.Items.Add(item);
                }

            // The motivation, payment, channel and platform combos all store the whole TypeVO as
            // DataValue, so code reading a selection gets the type object rather than its name.
            foreach (TypeVO motype in TOTemplateInstanceMotivationTypeSL.Instance.List)
            {
                var item = new ValueListItem { DisplayText = motype.TypeName, DataValue = motype };
                this.cmbMotivation.Items.Add(item);
            }

            // Incident types come from the settings provider registered under
            // "IncidentsSettingsProvider". Both the display text and the value are the description
            // string, so a selected incident is identified only by its text.
            foreach (var incType in ServiceLocator.Locator.Get<ISettingsProvider<IncidentsSettingDto>>("IncidentsSettingsProvider").Settings.Incidents)
            {
                var item = new ValueListItem { DisplayText = incType.Description, DataValue = incType.Description };
                this.cmbIncident.Items.Add(item);
            }

            foreach (TypeVO paType in TOTemplateInstancePaymentTypeSL.Instance.List)
            {
                var item = new ValueListItem { DisplayText = paType.TypeName, DataValue = paType };
                this.cmbPaymentType.Items.Add(item);
            }

            // Payday options depend on the data-owner user's person type. If the person has no
            // type, the payday combo stays empty.
            var paydayPersonType = AppSession.Instance.DataOwnerUser.Values.Person.Type;
            if (paydayPersonType != null)
            {
                // An entry keyed with the empty string applies to every person type. For a user
                // whose TypeKey is "B", entries keyed "" and "B" are both listed, in the order MS
                // returns them.
                var results = from p in MS.AvailablePaymentDueDateByPersonType 
                              where p.Key == paydayPersonType.TypeKey || p.Key == ""
                              select p.Value
                              ;
                foreach (var item in results)
                {
                    // Null option values are skipped so the combo never gets an item without text.
                    if (item == null) continue;

                    var item1 = new ValueListItem { DisplayText = item, DataValue = item };
                    this.cmbPayDay.Items.Add(item1);
                }
            }

            foreach (TypeVO c in TOTemplateInstanceChannelTypeSL.Instance.List)
            {
                var item = new ValueListItem { DisplayText = c.TypeName, DataValue = c };
                this.cmbChannelType.Items.Add(item);
            }
            foreach (var type in TypeBO.List(TypeVO.TypeGroup.TOTemplateInstancePlatformType))
            {
                var item = new ValueListItem { DisplayText = type.TypeName, DataValue = type };
                this.cmbPlatformType.Items.Add(item);
            }
            // Each sequence length option shows its ToString text and keeps the original option
            // value as DataValue.
            foreach (var item in MS.AvailableSequenceLengthOptions)
            {
                var oneItem = new ValueListItem { DisplayText = item.ToString(), DataValue = item };
                this.cmbSequenceLength.Items.Add(oneItem);
            }

            // The toolbar is built after the combos are filled. This call creates
            // _stateMachineToolbar, which LoadNextStates and LoadRights rely on.
            InitializeToolBarManagers();


            // The checked state comes from the setting whether or not the checkbox is shown, so a
            // hidden, disabled checkbox still carries the configured value.
            chkUseWarehouse.Checked = MS.CheckUseWarehousesCheckbox;
            if (MS.ShowUseWarehousesCheckbox)
            {
                chkUseWarehouse.Visible = true;
                chkUseWarehouse.Enabled = true;
            }
            else
            {
                chkUseWarehouse.Visible = false;
                chkUseWarehouse.Enabled = false;
            }

            // Clicking a column header selects the column rather than using the grid's default
            // header action.
            grdMain.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
            // With past ship dates disabled, the earliest allowed date is today, which still
            // accepts the today default set above.
            if (MS.DisablePastDatesOfShipDate)
                dteShipping.MinDate = DateTime.Now.Date;

            // Saved toolbar positions are restored only after InitializeToolBarManagers has added
            // every tool, so the restored layout can include them.
            base.loadToolbarPositions(tbmMain);

            EnhancedFilterUIProvider fp = new EnhancedFilterUIProvider();
            grdMain.DisplayLayout.Override.FilterUIProvider = fp;


        } // InitializeComponents()

        /// <summary>
        /// Adds the state-machine toolbar and the Data toolbar tools. Role checks and module
        /// settings decide which tools exist, so the set of tool keys differs between users and
        /// configurations.
        /// </summary>
        void InitializeToolBarManagers()
        {
            tbmMain.ImageListSmall = SharedResources.ImageListFRM.Instance.CommonImageListSmall;

            // The state-machine toolbar is docked at column 1, row 0 of tbmMain for the
            // TransferOrders section. Its shift requests are handled by
            // _stateMachineToolbar_StateShiftRequested.
            _stateMachineToolbar = new StateMachineToolbar(SectionType.TransferOrders, tbmMain, null) { DockedColumn = 1, DockedRow = 0 };
            _stateMachineToolbar.StateShiftRequested += _stateMachineToolbar_StateShiftRequested;

            UltraToolbar tbrData = tbmMain.Toolbars["tlb_Data"];
            // Refresh, Save and Save and close are added for every user. The key strings are the
            // tools' identities in tbmMain, so changing one changes the key any lookup must use.
            this.addMenuItem(tbmMain, tbrData, "tbData_Refresh", "Refresh", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
            this.addMenuItem(tbmMain, tbrData, "tbData_Save", "Save", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Save.png"));
            this.addMenuItem(tbmMain, tbrData, "tbData_SaveAndClose", "Save and close", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Save.png"));

            // Only users with the OpenProduct right get this button; for anyone else,
            // _OpenItemButton is not assigned here.
            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.OpenProduct))
                _OpenItemButton = this.addMenuItem(tbmMain, tbrData, "tbData_OpenProduct", "Open product", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("automatic_select.png"));

            // Export needs both the Export role and the ExportItems setting. The export template
            // combo is added to the Data toolbar before the export button.
            if (AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.Export) && MS.ExportItems)
            {
                // we need comboBox for reporting instead of just button
                var cmb = new ComboBoxTool("tbMain_cmbExportTemplate");
                cmb.SharedProps.Width = 150;
                tbmMain.Tools.Add(cmb);
                tbrData.Tools.AddTool("tbMain_cmbExportTemplate");

                // With no alias configured, the key and the caption are both
                // "tbData_TO_ExportItems". With an alias such as "Export CSV", the caption becomes
                // "Export CSV" and the key becomes "___tbData_TO_ExportItems".
                var caption = (String.IsNullOrEmpty(MS.ExportButtonAliasInTODetail) ? "tbData_TO_ExportItems" : MS.ExportButtonAliasInTODetail);
                this.addMenuItem(tbmMain, tbrData,
                    String.IsNullOrEmpty(MS.ExportButtonAliasInTODetail) ? "tbData_TO_ExportItems" : "___tbData_TO_ExportItems",
                    caption,
                    SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png")
                    );
            }

            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.AutoProposeAmounts))
                this.addMenuItem(tbmMain, tbrData, "tbData_AutoProposeAmounts", "Auto propose", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Sum.png"));

            // --- implicit products mix
            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.AutoProposeProducts))
            {
                // we need comboBox containing available mixes
                var cmb = new ComboBoxTool("tbMain_cmbDefinedMix");
                cmb.SharedProps.Width = 150;
                tbmMain.Tools.Add(cmb);
                tbrData.Tools.AddTool("tbMain_cmbDefinedMix");

                // Only mixes whose period covers today, with both ends inclusive, are listed. Each
                // item keeps x.Products as its data value and shows x.Name.
                var mixes = new ValueList();
                mixes.ValueListItems.AddRange(
                    MS_ProductMix.Highlights.Where(x => x.Period.DateFrom <= DateTime.Today && x.Period.DateTo >= DateTime.Today)
                    .Select(x => new ValueListItem(x.Products, x.Name)).ToArray()
                    );
                cmb.ValueList = mixes;

                var buttonApply = this.addMenuItem(tbmMain, tbrData, "tbData_ApplyDefinedMix", "Apply Mix",
                    SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Legend.png")
                );

                // With exactly one current mix, the combo is hidden and that mix is preselected,
                // so Apply Mix uses it directly. With none, the combo and the Apply Mix button are
                // both hidden. With two or more, both stay visible and nothing is preselected.
                if (mixes.ValueListItems.Count == 1)
                {
                    cmb.SharedProps.Visible = false;
                    cmb.SelectedIndex = 0;
                }
                else if (mixes.ValueListItems.Count == 0)
                {
                    cmb.SharedProps.Visible = false;
                    buttonApply.SharedProps.Visible = false;
                }
            }


            // The ShowVoucher right adds two tools at once: the voucher detail button and the
            // incident email button.
            if (AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.ShowVoucher))
            {
                this.addMenuItem(tbmMain, tbrData, "tbData_ShowVoucherDetail", "Show Voucher Detail", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));
                this.addMenuItem(tbmMain, tbrData, "tbData_SendIncidentEmail", "Incident Email", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("sendEmail.png"));
            }

            // The Deliveries button depends only on the module setting, not on a role.
            if (MS.ShowDeliveriesButton)
            {
                this.addMenuItem(tbmMain, tbrData, "tbData_DeliveriesButton", "Deliveries", SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("whStockOut.png"));
            }

            // The Pieces in Package state button, Clipboard and Check Stocks are added for every
            // user, regardless of role or setting.
            this.addStateButton(tbmMain, tbrData, "tbData_UseDoubleclickOnPiecesInPackage", "Pieces in Package",
                SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export2.png"),
                PcsInPackageDoubleClick);

            this.addMenuItem(tbmMain, tbrData, "tbData_CopyDetailToClipboard", "Clipboard",
                SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("selectors_plus.png"));

            this.addMenuItem(tbmMain, tbrData, "tbData_CheckStocks", "Check Stocks",
                SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("wh_warehouse.png"));

        } // InitializeToolBarManagers()

        /// <summary>
        /// Passes the shift requested by the state-machine toolbar to ExecuteFSMcommand. Control
        /// returns to the raising event at the first await, so the shift completes asynchronously.
        /// </summary>
        async void _stateMachineToolbar_StateShiftRequested(object sender, welvolor.dalnetix.Client.Win.App.Controls.StateShiftRequestedEventArgs e)
        {
            await ExecuteFSMcommand(e.Shift);
        }

        void LoadNextStates()
        {
            // The toolbar's offered next states are refreshed from the order's current State and
            // Owner. The three remaining arguments are passed as null.
            _stateMachineToolbar.RefreshAsync(TOinstance.Values.State, TOinstance.Values.Owner, null, null, null);
        }

        /// <summary>
        /// Returns false after warning the user and setting the parent form's DialogResult to Abort
        /// when access is denied; otherwise it sets _canEdit and _canChangeTemplate and returns
        /// true.
        /// </summary>
        bool LoadRights()
        {

            var roles = AppSession.Instance.StateMachine.GetRightsForSectionAndState(SectionType.TransferOrders, TOinstance.Values.State, TOinstance.Values.Owner, AppSession.Instance.DataOwnerUser.Values);

            // Access is denied when the rights list is null, when it is empty, or when it contains
            // neither View nor Edit.
            if (roles == null || roles.Count == 0 || !roles.Any(p => p.Definition.ActionType == ActionType.View || p.Definition.ActionType == ActionType.Edit))
            {
                StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"), LocalizeKey("MSG_NoRights_TO", "You don't have enough rights for viewing this Transfer order."),
                    StyledMessageBoxButton.Ok, StyledMessageBoxImage.Denied);
                this.ParentForm.DialogResult = DialogResult.Abort;
                return false;
            }

            // The ChangeTemplate right is recorded independently of whether the user can edit.
            _canChangeTemplate = roles.Any(p => p.Definition.ActionType == ActionType.ChangeTemplate);

            if (roles.Any(p => p.Definition.ActionType == ActionType.Edit))
            {
                _canEdit = true;
                this.EnableEditors(true);
                filterOnlyFilledRows(false);
                // DropDown lets the user type a distributor code that is not in the list.
                // DropDownList limits the choice to listed codes, and it is used unless the user
                // has the TO_VisiblePermissionForAddingPDVs right.
                this.teDistributorCode.DropDownStyle = AppSession.Instance.IsUserInRole(SectionType.TransferOrders, ActionType.TO_VisiblePermissionForAddingPDVs) ? Infragistics.Win.DropDownStyle.DropDown : Infragistics.Win.DropDownStyle.DropDownList;
                this.RefreshDistributorCode(false);
            }
            else
            {
                _canEdit = false;
                _stateMachineToolbar.Enable(false);


                // Read-only mode locks the editors and filters the product rows down to those with
                // a quantity above zero.
                if (roles.Any(p => p.Definition.ActionType == ActionType.View))
                {
                    this.EnableEditors(false);
                    filterOnlyFilledRows(true);
                }
            }

            _stateMachineToolbar.Enable(true);
            return true;
        }

        /// <summary>
        /// Turns on row filtering for the grid in every case. Only when pFilter is true does it
        /// rebuild the Products band filter; with false, this method clears no existing filters.
        /// </summary>
        private void filterOnlyFilledRows(bool pFilter)
        {
            grdMain.InvokeIfRequired(() =>
            {
                this.grdMain.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
                this.grdMain.DisplayLayout.Override.RowFilterMode = RowFilterMode.AllRowsInBand;

                // Nothing is filtered unless filtering is requested and the grid already has a
                // Products band.
                if (pFilter && this.grdMain.DisplayLayout.Bands.Exists("Products"))
                {
                    // Existing filters are cleared first, so repeated calls do not stack duplicate
                    // conditions.
                    this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters.ClearAllFilters();
                    // Columns are combined with OR, so a row stays visible if any checked quantity
                    // is above zero. For example, Pieces 0 and ReturnPieces 2 keeps the row, while
                    // all zeros hide it.
                    this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters.LogicalOperator = FilterLogicalOperator.Or;

                    // A column adds a condition only if it exists and is visible. A row whose only
                    // non-zero quantity is in a hidden column is therefore filtered out.
                    if (this.grdMain.DisplayLayout.Bands["Products"].Columns.Exists("Pieces") &&
                        !this.grdMain.DisplayLayout.Bands["Products"].Columns["Pieces"].Hidden)
                    {
                        // The compare value is the double 0, so the test is strictly greater than
                        // zero.
                        FilterCondition fc = new FilterCondition()
                        {
                            CompareValue = 0d,
                            ComparisionOperator = FilterComparisionOperator.GreaterThan
                        };

                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["Pieces"].FilterConditions.Add(fc);
                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["Pieces"].LogicalOperator = FilterLogicalOperator.Or;
                    }

                    if (this.grdMain.DisplayLayout.Bands["Products"].Columns.Exists("ReturnPieces") &&
                        !this.grdMain.DisplayLayout.Bands["Products"].Columns["ReturnPieces"].Hidden)
                    {
                        FilterCondition fc = new FilterCondition()
                        {
                            CompareValue = 0d,
                            ComparisionOperator = FilterComparisionOperator.GreaterThan
                        };

                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["ReturnPieces"].FilterConditions.Add(fc);
                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["ReturnPieces"].LogicalOperator = FilterLogicalOperator.Or;
                    }

                    if (this.grdMain.DisplayLayout.Bands["Products"].Columns.Exists("FreePieces") &&
                        !this.grdMain.DisplayLayout.Bands["Products"].Columns["FreePieces"].Hidden)
                    {
                        FilterCondition fc = new FilterCondition()
                        {
                            CompareValue = 0d,
                            ComparisionOperator = FilterComparisionOperator.GreaterThan
                        };

                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["FreePieces"].FilterConditions.Add(fc);
                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["FreePieces"].LogicalOperator = FilterLogicalOperator.Or;
                    }

                    if (this.grdMain.DisplayLayout.Bands["Products"].Columns.Exists("Pieces2") &&
                        !this.grdMain.DisplayLayout.Bands["Products"].Columns["Pieces2"].Hidden)
                    {
                        FilterCondition fc = new FilterCondition()
                        {
                            CompareValue = 0d,
                            ComparisionOperator = FilterComparisionOperator.GreaterThan
                        };

                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["Pieces2"].FilterConditions.Add(fc);
                        this.grdMain.DisplayLayout.Bands["Products"].ColumnFilters["Pieces2"].LogicalOperator = FilterLogicalOperator.Or;
                    }
                }
            });
        }


        /// <summary>
        /// Reloads the associated transfer order list for the given date and institution, then
        /// disables the editors, which leaves the detail read-only after the call.
        /// </summary>
        public void SetAsociatedTOtemplateInstanceList(DateTime pDate, InstitutionVO pInstitution)
        {
            asociatedTOListCTRL1.RefreshData(pDate, pInstitution);
            EnableEditors(false);
        }
    }
}
