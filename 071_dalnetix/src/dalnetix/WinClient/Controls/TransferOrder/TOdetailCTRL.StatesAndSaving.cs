/*
 * Drives a transfer order's lifecycle from its detail control: validating, saving, deleting and
 * running state-machine shift commands. ExecuteFSMcommand copies the header editors into
 * TOinstance.Values, then runs the pipe-separated commands of a StateShiftVO in order and stops at
 * the first one that fails; SWITCH_STATE persists through Save. Save copies the visible editor
 * values, runs ValidateBeforeSave, can force a recalculation, then stores the order with its items
 * and refreshes dependent views. RefreshDisplayLayout switches between a standalone detail mode
 * and a mode driven by the associated order list, whose events feed the handlers at the end that
 * replace TOinstance and reload the editors.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Dalnetix.Common.Service.Contract;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Notifications.Emails;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClosingEventArgs = Infragistics.Win.UltraWinToolbars.ClosingEventArgs;
using dalnetix.Client.Win.App.Forms.TransferOrders;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Presentation.Synchronization.Tasks;
using Welvolor.StateMachine;
using Dalnetix.TOrder.Service.StateMachine;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Reopens the grid's active row for editing. It marks the underlying item both Enabled and
        /// ForcedEnabled, lets the row accept edits and sets the row's Flag cell to the localized
        /// "Opened" text. Nothing happens when no row is active.
        /// </summary>
        private void EnableProduct()
        {
            if (grdMain.ActiveRow != null)
            {
                (grdMain.ActiveRow.Cells["ToValue"].Value as TOValueVO).TOitem.Enabled = true;
                (grdMain.ActiveRow.Cells["ToValue"].Value as TOValueVO).TOitem.ForcedEnabled = true;
                // Changes only the grid row's activation; the item flags set above carry the same
                // state into the data object.
                grdMain.ActiveRow.Activation = Activation.AllowEdit;
                grdMain.ActiveRow.Cells["Flag"].Value = this.LocalizeKey("TO_Opened", "Opened");
            }
        }

        /// <summary>
        /// Runs one state shift. ShiftActionKey is split on '|' and each part runs in order, so a
        /// key such as "VERIFY|SWITCH_STATE|EMAIL" verifies, then switches state and saves, then
        /// mails. A null shift does nothing.
        /// </summary>
        private async Task ExecuteFSMcommand(StateShiftVO shift)
        {
            if (shift is null) return;

            // Disables the whole control while commands run, including awaited ones, so the user
            // cannot edit or start a second shift meanwhile.
            Enabled = false;

            // Header editors are copied into the values before any command runs, so Verify, Save
            // and the email step all see what is on screen.
            TOinstance.Values.Date = dteDate.DateTime;

            if (cmbPayDay.Value != null)
                TOinstance.Values.PaymentDueDate = cmbPayDay.Value.ToString();

            if (cmbDistributorsEmail.Visible)
                TOinstance.Values.DistributorsEmail = cmbDistributorsEmail.Text;

            if (cmbPharmacist.Visible)
                TOinstance.Values.Pharmacist = cmbPharmacist.Text;

            if (teDistributorCode.Visible)
                TOinstance.Values.InstitutionDistributorCode = teDistributorCode.Text;

            String[] commands =
                shift.ShiftActionKey.Split('|');

            // Accumulated outcome of the commands; most steps combine into it with &=, and the
            // check at the end of each pass stops the loop at the first failure.
            bool succeeded = true;

            for (int i = 0; i < commands.Length; i++)
            {
                switch (commands[i])
                {
                    case "VERIFY":
                        // Editor-level checks come first. On failure the method returns at once,
                        // re-enabling the control but skipping ReloadFSM and the state label
                        // update at the end.
                        if (!ValidateBeforeSave(true))
                        {
                            Enabled = true;
                            return;
                        }

                        TOinstance.StateShiftParameter = (""); // resets TOCHANGESTATE.PARAMETER to empty string

                        // Verify reports hard errors and warnings separately. A warning fails the
                        // step only if the user picks Cancel; errors are shown, and whether they
                        // fail the step depends on Verify's own return value.
                        succeeded &= TOinstance.Verify(out String validationResult, out String valfidationWarning);

                        if (!String.IsNullOrEmpty(valfidationWarning))
                            succeeded &= AppMessageBox.Show(valfidationWarning,
                                this.LocalizeKey("capWarning", "Warning"), MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning) == DialogResult.OK;

                        if (!String.IsNullOrEmpty(validationResult))
                        {
                            AppMessageBox.Show(validationResult, this.LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        break;
                    case "SWITCH_STATE":
                        // The target state is looked up by the shift's StateTo id in the static
                        // list, so the order gets the list's instance rather than the shift's.
                        TOtemplateInstanceStateTypeVO newState =
                            TOtemplateInstanceStateTypeSL.Instance.getItemById(shift.StateTo.Id);

                        TOinstance.Values.State =
                            newState;

                        // Assigns rather than combines, so this step's outcome is exactly Save's
                        // result; Save is called without a completion message but with faults
                        // shown.
                        succeeded = Save(false, true);

                        // The state change is logged with the current user after the save attempt.
                        TOinstance.LogChangeState(AppSession.Instance.CurrentUser.Values);

                        break;

                    case "CHECK_DISTR_CODE":

                        // Orders without a distributor skip this check, and it counts as passed.
                        if (TOinstance.Values.Distributor == null)
                            break;
                        
                        // The profile is matched by the distributor's id from the MS
                        // distributor-profile pairs and its Value is handed to the check together
                        // with the data owner.
                        var distrProfile = MS.DistributorProfilePairs.FirstOrDefault(p => p.Key == TOinstance.Values.Distributor.Id);
                        succeeded &= TOinstance.CheckTheDistributorsCode(distrProfile.Value, AppSession.Instance.DataOwnerUser.Values);
                        break;

                    case "UPDATE_NIF_TONUMBER":
                        UpdateNifToNumber(TOinstance.Values);
                        break;

                    case "EMAIL":
                        try
                        {
                            var templateName = MS.DistributorEmailTemplateName;
                            // The owner is loaded first because its Email may be used as the
                            // reply-to address below.
                            if (!TOinstance.Values.Owner.IsLoaded)
                            {
                                new UserBO(TOinstance.Values.Owner).ensureLoaded();
                            }
                            // Sends the configured distributor template built from the order
                            // values and its products, to the distributor email typed on screen.
                            // Reply-to is the owner's email when MS says to use the rep's address,
                            // otherwise the configured list.
                            succeeded &= await EmailSender.SendEmail(
                                templateName,
                                new TOInstanceCompositeObject(TOinstance.Values, TOinstance.TOvaluesProducts),
                                MS.EmailSendingOnStateShift_FromAddress,
                                TOinstance.Values.DistributorsEmail,
                                MS.EmailSendingOnStateShift_ReplyToUseRepsEmail 
                                    ? new List<string> { TOinstance.Values.Owner.Email } 
                                    : MS.EmailSendingOnStateShift_ReplyToAddresses,
                                null,
                                null);

                            if (!succeeded)
                            {
                                StyledMessageBoxFRM.Show(this.LocalizeKey("TO_EmailErrorHeader", "Sending email failed"),
                                    this.LocalizeKey("TO_EmailErrorBody", "Sending email to distributor failed."),
                                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                                    StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                            }
                        }
                        catch (Exception exception)
                        {
                            AppSession.showErrorMessage(exception);
                            succeeded = false;
                        }
                        break;

                    case "REFRESH":
                        RefreshData(false);
                        break;

                    // Awaits a data sync; its outcome does not affect succeeded.
                    case "SYNC":
                        await SyncViewModel.Instance.StartSync(TaskType.DataSync);
                        break;

                    case "CHECK_ONLINE":
                        // New orders skip the online check and it counts as passed.
                        if (TOinstance.Values.IsNew) break;
                        succeeded &= await CheckOnlineAsync(TOinstance.Values.Id);
                        break;
                    default:
                        // Other commands may carry a parameter after ':'. For "SPLIT:X" the
                        // parameter becomes X, SplitAsync runs, and the parameter is reset to
                        // empty afterwards; parts without ':' or with an unknown name fall through
                        // doing nothing.
                        string[] accum = commands[i].Split(':');

                        if (accum.Length > 1)
                        {
                            //in these commands there is shiftActionParameter
                            TOinstance.StateShiftParameter = (accum[1]); 

                            switch (accum[0])
                            {
                                // Unlike the plain VERIFY command, this variant does not call
                                // ValidateBeforeSave first; Verify runs with the parameter set.
                                case "VERIFY":

                                    succeeded &= TOinstance.Verify(out validationResult, out valfidationWarning);

                                    if (!String.IsNullOrEmpty(valfidationWarning))
                                        succeeded &= AppMessageBox.Show(valfidationWarning,
                                            this.LocalizeKey("capWarning", "Warning"), MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Warning) == DialogResult.OK;

                                    if (!String.IsNullOrEmpty(validationResult))
                                    {
                                        AppMessageBox.Show(validationResult,
                                            Strings.TO_Validation_Errors, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }

                                    break;
                                case "SPLIT":
                                    succeeded &= await TransferOrderMultiChangeStateViewModel.SplitAsync(TOinstance);
                                    break;
                                default:
                                    break;

                            }

                            // Clears the parameter so that later commands and shifts do not run
                            // with it.
                            TOinstance.StateShiftParameter = ("");// resets TOCHANGESTATE.PARAMETER to empty string
                        }

                        break;
                }

                // A failed command stops the loop, so later parts of the key never run; for
                // example a cancelled warning under VERIFY prevents SWITCH_STATE.
                if (!succeeded) break;
            }

            Enabled = true;

            // Reloads the state machine after all commands; if that fails the hosting form is
            // closed with an Abort result.
            if (!ReloadFSM())
            {
                ParentForm.DialogResult = DialogResult.Abort;
            }
            lblStateValue.Text = TOinstance.Values.State.TypeName;
        }

        /// <summary>
        /// Builds a minimal process whose order carries only the Id, and reports success only for
        /// ResultState.OK.
        /// </summary>
        public static async ValueTask<bool> CheckOnlineAsync(Guid orderId, CancellationToken ct = default)
        {
            // Runs the check-online action with the given cancellation token and null for its
            // second argument.
            var command = new CheckOnlineAction();

            var process = new TOProcess();
            process.TO = new TransferOrderDto { Id = orderId };

            var rs = await command.ExecuteAsync(process, null, ct);

            return rs.State == ResultState.OK;
        }

        private void DeleteTO()
        {
            // An order that has never been saved (empty Id) or has no instance is not deleted and
            // no question is asked.
            if (TOinstance == null || TOinstance.Values.Id.Equals(Guid.Empty)) return;

            if (StyledMessageBoxFRM.Show(Strings.MSGBOX_Warning,
                    SharedStringsHelper.Text("TO_MSGBOX_Delete", "You are going to delete this transfer order. Are you sure?"),
                    StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation) == DialogResult.Yes)
            {
                // Deletes with the data owner user and then raises the close event, only after the
                // user answers Yes.
                TOinstance.Delete(AppSession.Instance.DataOwnerUser.Values);

                OnCloseForm(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The grid is usable only once a template with a non-empty id is set and a warehouse is
        /// either chosen or not in use. Example: template set, warehouse box ticked but none
        /// selected gives a disabled grid.
        /// </summary>
        private void EnableGrid()
        {
            if (TOinstance == null) return;

            grdMain.Enabled = (TOinstance.Values.TOtemplate != null && TOinstance.Values.TOtemplate.Id != Guid.Empty)
                              && (cmbWarehouse.SelectedItem != null || !chkUseWarehouse.Checked);
        }

        private void RefreshDemanded()
        {
            RefreshData(false);
        }

        /// <summary>
        /// Persists the order and returns whether it worked; a missing TOinstance counts as
        /// success. The order of steps matters: editor values are copied before validation because
        /// ValidateBeforeSave reads them from the values, and validation guarantees a template
        /// before the FSM-type lookup below dereferences it.
        /// </summary>
        private bool Save(bool pShowCompletedInfo = true, bool pShowFaults = true, bool isClosing = false)
        {
            if (TOinstance == null) return true;

            if (cmbDistributorsEmail.Visible)
                TOinstance.Values.DistributorsEmail = cmbDistributorsEmail.Text;

            if (cmbPharmacist.Visible)
                TOinstance.Values.Pharmacist = cmbPharmacist.Text;

            if (!ValidateBeforeSave(pShowFaults)) return false;
            TOinstance.Values.Date = dteDate.DateTime;

            // Here the pay day is copied only when its combo is visible, whereas ExecuteFSMcommand
            // copies it whenever a value is set.
            if (cmbPayDay.Value != null && cmbPayDay.Visible)
                TOinstance.Values.PaymentDueDate = cmbPayDay.Value.ToString();

            // When the configuration hides the distributor combo for this template's FSM type, any
            // distributor on the order is cleared before saving.
            if (MS.HiddenControlsByFSMType.Any(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey && p.ControlName == "cmbDistributor"))
            {
                TOinstance.Values.Distributor = null;
            }

            // Forces a synchronous recalculation so computed cells and summaries are current
            // before the items are saved, then restores asynchronous calculation.
            if (MS.WaitUntilRecalcIsDoneWhenSaving)
            {
                calcManager.CalcFrequency = CalcFrequency.Manual;
                calcManager.ReCalc();
                calcManager.CalcFrequency = CalcFrequency.Asynchronous;
                RefreshSummaries();
            }

            try
            {
                // Saves header and items with the warehouse choice and current user. On failure
                // any returned errors are joined, each followed by a newline, so "A" and "B" show
                // as "A\nB\n"; a null error list fails silently.
                if (!TOinstance.SaveWithItems(chkUseWarehouse.Checked, SelectedWarehouse, AppSession.Instance.CurrentUser.Values,
                        out IEnumerable<String> errors))
                {
                    if (!(errors is null))
                    {
                        AppMessageBox.Show(
                            errors.Aggregate(String.Empty, (agg, next) => agg + next + '\n'),
                            SharedStringsHelper.Text("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return false;
                }

                // An editable distributor-code box holding text that matches no list item means a
                // new code; it is stored as an institution code valid from the order date, for the
                // order's institution and distributor.
                if (teDistributorCode.DropDownStyle == Infragistics.Win.DropDownStyle.Default && teDistributorCode.SelectedItem == null &&
                    !string.IsNullOrEmpty(teDistributorCode.Text))
                {
                    var dicvo = new DistributorInstitutionCodeVO()
                    {
                        Institution = TOinstance.Values.Institution,
                        Distributor = TOinstance.Values.Distributor,
                        CustomerCode = TOinstance.Values.DistributorCode,
                        ValidFrom = TOinstance.Values.Date
                    };

                    new DistributorInstitutionCodeBO(dicvo).Save(AppSession.Instance.CurrentUser.Values);
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Only the out-of-range error whose parameter is "product" is turned into a
                // not-in-stock message with the product's name (empty if the value is not a
                // product); any other such error is rethrown.
                if (ex.ParamName != "product")
                    throw;

                ProductVO product = ex.ActualValue as ProductVO;

                String name = product is null ? String.Empty : product.ProductName;

                StyledMessageBoxFRM.Show(
                    this.Text,
                    string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("SelectedProductIsNotInStock"), name),
                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                return false;
            }

            // When the form is closing, the associated order list is not refreshed.
            if (!isClosing)
                asociatedTOListCTRL1.RefreshData(TOinstance.Values.Date, TOinstance.Values.Institution);

            if (pShowCompletedInfo)
            {
                StyledMessageBoxFRM.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("TO_MSGBOX_Info", "Information"),
                    Seltevan.Common.Utils.SharedStringsHelper.Text("TO_MSGBOX_Saved", "Your Transfer Order has been saved."),
                    StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                    StyledMessageBoxFRM.StyledMessageBoxImage.Ok);
            }

            // After a successful save, dynamic profiles are refreshed and a
            // warehouse-content-changed event is raised for the selected warehouse.
            AppSession.Instance.RefreshDynamicProfiles();

            GlobalEvents.OnWarehouseContentChanged(this, new WarehouseEventArgs(SelectedWarehouse));

            // The label shows the order number as it stands in the values after saving.
            lblToNum.Text = TOinstance.Values.TONumber;

            return true;
        }

        private void SaveAndClose()
        {
            // Closes only when the save succeeded, so a failed validation or save keeps the form
            // open.
            if (!Save()) return;
            OnCloseForm(new EventArgs());
        }

        /// <summary>
        /// Checks required choices in fixed order and returns false at the first gap: template,
        /// warehouse when used, institution, then distributor, parent order, pharmacist and
        /// distributor code only when their editors are visible. A message appears only if
        /// pShowFaults is true. TOinstance must be non-null here.
        /// </summary>
        private bool ValidateBeforeSave(Boolean pShowFaults)
        {
            if (TOinstance.Values.TOtemplate == null)
            {
                if (pShowFaults)
                {
                    StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                        SharedStringsHelper.Text("TO_MSGBOX_ToTemplate",
                            "You have to select Transfer Order template first"),
                        StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                        StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                }

                return false;
            }

            if (SelectedWarehouse == null && chkUseWarehouse.Checked)
            {
                if (pShowFaults)
                {
                    StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                        SharedStringsHelper.Text("TO_MSGBOX_Warehouse", "You have to select Warehouse first"),
                        StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                        StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                }

                return false;
            }

            if (TOinstance.Values.Institution == null)
            {
                if (pShowFaults)
                {
                    StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                        SharedStringsHelper.Text("TO_MSGBOX_Institution", "You have to select Institution first"),
                        StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                        StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                }

                return false;
            }

            if (cmbDistributor.Visible && TOinstance.Values.Distributor == null)
            {
                if (pShowFaults)
                {
                    StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                        SharedStringsHelper.Text("TO_MSGBOX_Distributor", "You have to select Distributor first"),
                        StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                        StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                }

                return false;
            }

            // A visible parent-order combo makes a parent instance mandatory.
            if (cmbParentTO.Visible)
                if (TOinstance.Values.ParentInstance == null)
                {
                    if (pShowFaults)
                    {
                        StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                            SharedStringsHelper.Text("TO_MSGBOX_ParentTO", "You have to select Parent TO first"),
                            StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                            StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                    }

                    return false;
                }

            // The pharmacist name is required only when its editor is visible and the MS setting
            // asks for it.
            if (cmbPharmacist.Visible)
            {
                if (MS.ValidatePharmacistBeforeSave)
                {
                    if (String.IsNullOrEmpty(TOinstance.Values.Pharmacist))
                    {
                        if (pShowFaults)
                        {
                            StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                                SharedStringsHelper.Text("TO_MSGBOX_MissingPharmacist", "You have to fill the pharmacist name"),
                                StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                                StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                        }

                        return false;
                    }
                }
            }

            // Likewise the distributor code is required only when visible and switched on in MS;
            // the check reads DistributorCode from the values, not the editor text.
            if (teDistributorCode.Visible)
            {
                if (MS.ValidateDistributorCodeBeforeSave)
                {
                    if (String.IsNullOrEmpty(TOinstance.Values.DistributorCode))
                    {
                        if (pShowFaults)
                        {
                            StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                                SharedStringsHelper.Text("TO_MSGBOX_DistributorCode", "You have to add at least fill the distributor's code"),
                                StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                                StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Detail mode shows the toolbar, date and institution panel, hides the associated list and
        /// detaches its handlers; removing a handler that is not attached does nothing in C#. Any
        /// other display type reverses this and attaches the list's handlers.
        /// </summary>
        private void RefreshDisplayLayout()
        {
            if (DisplayType == DisplayTypes.MainTODetail)
            {
                tbmMain.Visible = true;

                asociatedTOListCTRL1.Visible = false;
                asociatedTOListCTRL1.Enabled = false;

                panInstitutionDetail.Visible = true;
                panInstitutionDetail.Enabled = true;

                dteDate.Visible = true;
                dteDate.Enabled = true;
                lblSelectDate.Enabled = true;
                lblSelectDate.Visible = true;
                asociatedTOListCTRL1.SelectedChangedHandler -= asociatedTOListCTRL1_SelectedChangedHandler;
                asociatedTOListCTRL1.AddNewHandler -= asociatedTOListCTRL1_AddNewHandler;
                asociatedTOListCTRL1.SavedHandler -= asociatedTOListCTRL1_SavedHandler;
                asociatedTOListCTRL1.DeletedHandler -= asociatedTOListCTRL1_DeletedHandler;
                asociatedTOListCTRL1.DiableEditorsHandler -= asociatedTOListCTRL1_DiableEditorsHandler;


                return;
            }

            tbmMain.Visible = false;
            asociatedTOListCTRL1.Visible = true;
            asociatedTOListCTRL1.Enabled = true;

            panInstitutionDetail.Visible = false;
            panInstitutionDetail.Enabled = false;
            lblSelectDate.Enabled = false;
            lblSelectDate.Visible = false;
            dteDate.Visible = false;
            dteDate.Enabled = false;

            asociatedTOListCTRL1.SelectedChangedHandler += asociatedTOListCTRL1_SelectedChangedHandler;
            asociatedTOListCTRL1.AddNewHandler += asociatedTOListCTRL1_AddNewHandler;
            asociatedTOListCTRL1.SavedHandler += asociatedTOListCTRL1_SavedHandler;
            asociatedTOListCTRL1.DeletedHandler += asociatedTOListCTRL1_DeletedHandler;
            asociatedTOListCTRL1.DiableEditorsHandler += asociatedTOListCTRL1_DiableEditorsHandler;
        }
        /// <summary>
        /// Lets the associated list disable the editors.
        /// </summary>
        private void asociatedTOListCTRL1_DiableEditorsHandler(object sender, EventArgs e)
        {
            EnableEditors(false);
        }

        /// <summary>
        /// Runs DeleteTO, then clears the editors, drops the instance, empties the three combos and
        /// reloads the list; DeleteTO returns nothing, so this cleanup runs whether or not the
        /// order was deleted.
        /// </summary>
        private void asociatedTOListCTRL1_DeletedHandler(object sender, EventArgs e)
        {
            DeleteTO();
            ClearAllEditors();
            TOinstance = null;

            cmbDistributor.SelectedIndex = -1;
            cmbTemplate.SelectedIndex = -1;
            cmbWarehouse.SelectedIndex = -1;
            asociatedTOListCTRL1.RefreshData();
        }

        /// <summary>
        /// Saves without the completion message and reports the result back to the list.
        /// </summary>
        private bool asociatedTOListCTRL1_SavedHandler(object sender, EventArgs e)
        {
            return Save(false);
        }

        /// <summary>
        /// Starts a new order from the list's selected template instance; editors are enabled
        /// before the data is refreshed.
        /// </summary>
        private void asociatedTOListCTRL1_AddNewHandler(object sender, EventArgs e)
        {
            EnableEditors(true);
            TOinstance = new TOtemplateInstanceBO(asociatedTOListCTRL1.SelectedTOti);
            RefreshData(false);
        }

        /// <summary>
        /// Empties the grid's binding source, the distributor, template and warehouse selections
        /// and both note fields; TOinstance itself is left alone.
        /// </summary>
        private void ClearAllEditors()
        {
            bsTOvalueForGrid.Clear();
            SelectedDistributor = null;
            SelectedTemplate = null;
            SelectedWarehouse = null;
            teNote.Text = "";
            teNote2.Text = "";
        }

        /// <summary>
        /// Loads the order picked in the list. EnsureLoaded runs before RefreshData so the editors
        /// and grid show the full record, and the grid's enabled state is recomputed for it. A null
        /// selection is ignored.
        /// </summary>
        private void asociatedTOListCTRL1_SelectedChangedHandler(object sender, EventArgs e)
        {
            TOtemplateInstanceVO selectedVO = asociatedTOListCTRL1.SelectedTOti;
            if (selectedVO != null)
            {
                TOinstance = new TOtemplateInstanceBO(selectedVO);
                TOinstance.EnsureLoaded(true, true, true);
                RefreshData(false);
                EnableGrid();
                EnableEditors(true);
            }
        }
    }
}
