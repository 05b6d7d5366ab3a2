/*
 * Event handlers and helpers for a transfer order detail control. They keep its grid, header
 * editors and the loaded TOinstance in step. Each header editor writes its selection into
 * TOinstance.Values and marks it dirty, and some then rebuild the view with RefreshData(false). A
 * date change is checked against the validity of the current template. MakeControlsVisibleByType
 * hides and clears the controls that MS lists for the instance's FSM type. While it does this, it
 * sets the shared _isResetting flag so that the motivation and parent handlers skip their refresh
 * and loading work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Controls;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms;
using Dalnetix.Core;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.Common.Utils;



namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        //Events

        private void grdMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter on an active row moves to the next row's Pieces cell, or to the note editor
            // when the row is the last one. Setting e.Handled keeps the grid from also applying
            // its own Enter behaviour.
            if (e.KeyChar == '\r' && grdMain.ActiveRow != null)
            {
                if (grdMain.ActiveRow.HasNextSibling())
                {
                    var sibling = grdMain.ActiveRow.GetSibling(Infragistics.Win.UltraWinGrid.SiblingRow.Next);
                    grdMain.ActiveCell = sibling.Cells["Pieces"];
                    e.Handled = true;
                }
                else
                {
                    teNote.Focus();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs whenever a row becomes active. It puts the cursor in Pieces, decides whether the
        /// last-transfers grid is shown and what it holds, and enables or disables the Open button
        /// for that row.
        /// </summary>
        private void grdMain_AfterRowActivate(object sender, EventArgs e)
        {
            //change focus to Pieces when changing the row
            if (grdMain.ActiveRow.Cells.Exists("Pieces"))
            {
                // The active cell is set before EnterEditMode because that action works on
                // whichever cell is currently active.
                grdMain.ActiveCell = grdMain.ActiveRow.Cells["Pieces"];
                grdMain.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
            }

            //show Pieces of last transfer orders by FSM type
            grdLastNTOs.Visible = TOinstance.Values.TOtemplate != null && MS.ShowPiecesForLastNTO_ForFSMType.Contains(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey);
            //if HistoricalTOValues.Count <= 1, send a list with one empty row, so a new table is created
            if (TOinstance.Values.TOtemplate != null && MS.ShowPiecesForLastNTO_ForFSMType.Contains(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey) &&
                grdMain.ActiveRow.Cells.Exists("ToValue") && ((TOValueVO)grdMain.ActiveRow.Cells["ToValue"].Value).HistoricalTOValues.Count > 1)
            {
                // The row's own history is bound only when it has at least two entries, so a row
                // with one or zero entries takes the else branch.
                grdLastNTOs.DataSource = ((TOValueVO)grdMain.ActiveRow.Cells["ToValue"].Value).HistoricalTOValues;
            }
            else
            {
                // grdLastNTOs is given this data source even when it was just made invisible.
                grdLastNTOs.DataSource = new List<TOValueHistoricalSalesVO> { new TOValueHistoricalSalesVO() };
            }

            //ob aktivaciji vrstice javi gumb Open z nastvaljanjem lastnosti Enabled
            if (_OpenItemButton is not null)
                _OpenItemButton.SharedProps.Enabled = grdMain.ActiveRow != null && grdMain.ActiveRow.Cells.Exists("ToValue") &&
                                                             grdMain.ActiveRow.Activation == Infragistics.Win.UltraWinGrid.Activation.AllowEdit && _canEdit;
        }

        private void dteDate_Validated(object sender, EventArgs e)
        {
            // The flag is cleared before the check, so losing focus always runs dateChanged,
            // whether or not a change was flagged.
            _dateChanged = false;
            dateChanged();
        }

        private void dteDate_AfterCloseUp(object sender, EventArgs e)
        {
            // After the calendar dropdown closes, the check runs only if a change is flagged, and
            // dateChanged clears the flag again.
            if (_dateChanged)
                dateChanged();
        }

        private void dateChanged()
        {
            //otherwise we could get calls twice
            _dateChanged = false;
            // A template counts as valid when the selected day lies between ValidFrom and ValidTo,
            // with both ends included and the time of day ignored. A template whose ValidTo is a
            // given day still counts on that day but not on the next.
            var templates = AppSession.Instance.TransferOrderTemplates.Where(p => p.ValidFrom <= dteDate.DateTime.Date && p.ValidTo >= dteDate.DateTime.Date).ToList();
            // The prompt appears only when a template is set and it is not valid on the new day.
            // With no template, or a still-valid one, control goes straight to storing the date.
            if (TOinstance.Values.TOtemplate != null && !templates.Exists(p => p.Id == TOinstance.Values.TOtemplate.Id))
            {
                //warn if does not have validity for selected date
                string strCaption = LocalizeKey("MSGBOX_Warning", "Warning");
                string strText = LocalizeKey("TO_TemplValidityIsOver", "Validity of this templated is from {0} to {1}. You will loose your filled data by changing the date outside this period. Would you like to undo the date change?");
                // Both limits are shown day first, without leading zeros.
                string strFrom = TOinstance.Values.TOtemplate.ValidFrom.Date.ToString("d.M.yyyy");
                string strTo = TOinstance.Values.TOtemplate.ValidTo.Date.ToString("d.M.yyyy");
                if ((StyledMessageBoxFRM.Show(strCaption, String.Format(strText, strFrom, strTo), StyledMessageBoxFRM.StyledMessageBoxButton.YesNo,
                    StyledMessageBoxFRM.StyledMessageBoxImage.QuestionMark)) == DialogResult.Yes)
                {
                    // Yes means undo. The editor gets back the stored date and the method returns
                    // without a refresh, so the instance is unchanged.
                    dteDate.DateTime = TOinstance.Values.Date;
                    return;
                }
                else //use template valid from this date
                {
                    //remove templates that are not suitable
                    cmbTemplate.Items.Clear();
                    if (templates != null)
                        populateTemplateCombo(templates);
                    // No template is valid on the new date, so the template is cleared and the
                    // grid is refreshed without one. The new date is kept.
                    if (templates.Count == 0)
                    {
                        SelectedTemplate = null;
                        TOinstance.Values.TOtemplate = null;
                        TOinstance.Values.Date = dteDate.DateTime;
                        RefreshData(false);
                        return;
                    }
                    else if (TOinstance.Values.TOtemplate == null || cmbTemplate.SelectedItem == null)
                    {
                        //set to first available template
                        TOinstance.Values.TOtemplate = (TOtemplateVO)cmbTemplate.Items[0].DataValue;
                        SelectedTemplate = (TOtemplateVO)cmbTemplate.Items[0].DataValue;
                    }
                }
            }

            // Reached when the template is still valid, when there is no template, or after the No
            // branch has picked a template. The date is stored and the view rebuilt.
            TOinstance.Values.Date = dteDate.DateTime;
            RefreshData(false);
        }

        private void cmbMotivation_ValueChanged(object sender, EventArgs e)
        {
            // An empty selection clears the motivation. A DataValue of another type also gives
            // null through the as cast.
            TOinstance.Values.MotivationType = cmbMotivation.SelectedItem != null ? (cmbMotivation.SelectedItem.DataValue as TOTemplateInstanceMotivationTypeVO) : null;

            // The instance is marked dirty before the _isResetting check, so a reset that clears
            // this combo still counts as a change.
            TOinstance.Values.SetDirty();

            if (_isResetting)
                return;
            // Configuration can turn off the refresh that otherwise follows every user change of
            // motivation.
            if (!MS.SuspendRefresingAfterMotivationChange)
                RefreshData(false);
        }

        private void cmbIncident_ValueChanged(object sender, EventArgs e)
        {
            // No selection, or a DataValue that is not a string, stores null.
            TOinstance.Values.Incident = cmbIncident.SelectedItem?.DataValue as string;
            TOinstance.Values.SetDirty();
        }

        private void cmbParentTO_ValueChanged(object sender, EventArgs e)
        {
            TOinstance.Values.ParentInstance = cmbParentTO.SelectedItem != null ? (cmbParentTO.SelectedItem.DataValue as TOtemplateInstanceVO) : null;
            TOinstance.Values.SetDirty();

            //load parent and refresh data
            if (_isResetting)
                return;
            // A fresh business object is built for the chosen parent and loaded. Its product items
            // are then computed from the parent's own date and institution, with the highlight
            // settings from MS, before the view is refreshed.
            TOinstance.ParentInstanceBO = new TOtemplateInstanceBO(TOinstance.Values.ParentInstance);
            TOinstance.ParentInstanceBO.EnsureLoaded(true, true, true);
            TOinstance.ParentInstanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(TOinstance.ParentInstanceBO.Values, TOinstance.ParentInstanceBO.Values.Date, MS.HighlightTopProducts, MS.HighlightTopProductsCount, TOinstance.ParentInstanceBO.Values.Institution); 
            RefreshData(false);
        }

        private void chkCollect_CheckedChanged(object sender, EventArgs e)
        {
            // Each check box writes its state straight to the matching flag and marks the instance
            // dirty, with no refresh.
            TOinstance.Values.Collect = chkCollect.Checked;
            TOinstance.Values.SetDirty();
        }

        private void chkDeffered_CheckedChanged(object sender, EventArgs e)
        {
            TOinstance.Values.Deffered = chkDeffered.Checked;
            TOinstance.Values.SetDirty();
        }

        private void chkNegativePlatform_CheckedChanged(object sender, EventArgs e)
        {
            TOinstance.Values.NegativePlatform = chkNegativePlatform.Checked;
            TOinstance.Values.SetDirty();
        }

        private void cmbParentTO_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // The candidate parents are searched again on every dropdown open. The search is
            // filtered by the configured parent age, which can count working days only, and by the
            // order's date, institution, allowed parent states, FSM types and template.
            var records = TOtemplateInstanceBO.SearchForAvailableParent(MS.AgeOfParentWhenCreatingCorrectionTransferInHours,
                                                                        MS.AgeOfParentWhenCreatingCorrectionTransfer_OnlyWorkingDays,
                                                                        TOinstance.Values.Date,
                                                                        TOinstance.Values.Institution,
                                                                        MS.ParentStatesForCorrectionTransfer,
                                                                        MS.ParentFSMTypesFroCorrectionTransfer,
                                                                        TOinstance.Values.TOtemplate);

            // The old items are cleared first so that repeated opens do not add duplicates. Only
            // the first table of the result is read.
            cmbParentTO.Items.Clear();
            foreach (DataRow record in records.Tables[0].Rows)
            {
                // Each item carries a VO built from the row's ID_0651 Guid, shown with its
                // DISPLAYNAME text.
                cmbParentTO.Items.Add(new TOtemplateInstanceVO((Guid)record["ID_0651"]), record["DISPLAYNAME"].ToString());
            }
        }

        //Events

        //Methods

        private void MakeControlsVisibleByType(TOtemplateFSMTypeVO pTOTemplateInstanceFSMTypeVO)
        {
            // A null FSM type hides and disables the whole header set and stops there. Otherwise
            // everything is shown first, and then the configured controls are hidden.
            if (pTOTemplateInstanceFSMTypeVO == null)
            {
                MakeControlsVisible(false);
                return;
            }
            else
                MakeControlsVisible(true);

            // Role definitions are compared as strings. A hide rule is skipped when the user holds
            // that rule's OverrideRoleDefinition role.
            var currentRoles = AppSession.Instance.DataOwnerUser.Roles.Select(x => x.Definition.ToString()).ToList();
            // While this flag is true, the motivation and parent handlers triggered by the value
            // clearing below return early, without refreshing or loading a parent.
            _isResetting = true;
            foreach (var hideControl in MS.HiddenControlsByFSMType.Where(p => p.FSMTypeKey == pTOTemplateInstanceFSMTypeVO.TypeKey))
            {
                if (currentRoles.Contains(hideControl.OverrideRoleDefinition))
                    continue;
                // The search is recursive through child controls. Only the first control found by
                // the name is handled, and a name with no match is ignored.
                Control[] cnt = Controls.Find(hideControl.ControlName, true);
                if (cnt != null && cnt.Length > 0)
                {
                    cnt[0].Visible = false;
                    cnt[0].Enabled = false;
                    // Hidden controls are also emptied so that they leave no value on the
                    // instance. Combos lose their selection, except cmbTemplate and
                    // cmbChannelType, which keep theirs. Text editors are blanked, date editors
                    // are set to now and check boxes are unchecked.
                    if (cnt[0] is UltraComboEditor && cnt[0].Name != "cmbTemplate" && cnt[0].Name != "cmbChannelType")
                        ((UltraComboEditor)cnt[0]).SelectedIndex = -1;
                    else if (cnt[0] is UltraTextEditor)
                        cnt[0].Text = "";
                    else if (cnt[0] is UltraDateTimeEditor)
                        ((UltraDateTimeEditor)cnt[0]).Value = DateTime.Now;
                    else if (cnt[0] is UltraCheckEditor)
                        ((UltraCheckEditor)cnt[0]).Checked = false;
                }
            }
            _isResetting = false;
            // The date flag is cleared so that a later dropdown close-up does not rerun
            // dateChanged because of this reset.
            _dateChanged = false;
        }

        private void MakeControlsVisible(Boolean visible)
        {
            // Visible and Enabled are set to the same value for most controls. panGlobalDiscount
            // only has its visibility changed. The incident, negative platform and platform type
            // controls only have Enabled changed, so their visibility is left as it was.
            lblToNum.Visible = visible;
            lblProfile.Visible = visible;
            lblProfileValue.Visible = visible;
            lblCollect.Visible = visible;
            chkCollect.Visible = visible;
            lblMotivation.Visible = visible;
            cmbMotivation.Visible = visible;
            lblParentTO.Visible = visible;
            cmbParentTO.Visible = visible;
            lblSelectWarehouse.Visible = visible;
            cmbWarehouse.Visible = visible;
            lblSelectDistributor.Visible = visible;
            cmbDistributor.Visible = visible;
            lblPayDate.Visible = visible;
            lblPaymentType.Visible = visible;
            cmbPayDay.Visible = visible;
            cmbPaymentType.Visible = visible;
            lblShippingDate.Visible = visible;
            dteShipping.Visible = visible;
            lblBillToAddress.Visible = visible;
            cmbBillToAddress.Visible = visible;
            lblTOExternalID.Visible = visible;
            teExternalID.Visible = visible;
            lblDistributorEmail.Visible = visible;
            teDistributorCode.Visible = visible;
            lblDistributorCode.Visible = visible;
            lblGlobalDiscount.Visible = visible;
            trackGlobalDiscount.Visible = visible;
            panGlobalDiscount.Visible = visible;
            cmbSecondDistributor.Visible = visible;
            lblSecondDistributor.Visible = visible;
            teSecondDistrCode.Visible = visible;
            lblSecondDistributor.Visible = visible;
            chkDeffered.Visible = visible;
            lblDeffered.Visible = visible;

            lblToNum.Enabled = visible;
            lblProfile.Enabled = visible;
            lblProfileValue.Enabled = visible;
            lblCollect.Enabled = visible;
            chkCollect.Enabled = visible;
            lblMotivation.Enabled = visible;
            cmbMotivation.Enabled = visible;
            lblParentTO.Enabled = visible;
            cmbParentTO.Enabled = visible;
            lblSelectWarehouse.Enabled = visible;
            cmbWarehouse.Enabled = visible;
            lblSelectDistributor.Enabled = visible;
            cmbDistributor.Enabled = visible;
            lblPayDate.Enabled = visible;
            lblPaymentType.Enabled = visible;
            cmbPayDay.Enabled = visible;
            cmbPaymentType.Enabled = visible;
            lblShippingDate.Enabled = visible;
            dteShipping.Enabled = visible;
            lblBillToAddress.Enabled = visible;
            cmbBillToAddress.Enabled = visible;
            lblTOExternalID.Enabled = visible;
            teExternalID.Enabled = visible;
            lblDistributorEmail.Enabled = visible;
            teDistributorCode.Enabled = visible;
            lblDistributorCode.Enabled = visible;
            lblGlobalDiscount.Enabled = visible;
            trackGlobalDiscount.Enabled = visible;
            cmbSecondDistributor.Enabled = visible;
            lblSecondDistributor.Enabled = visible;
            teSecondDistrCode.Enabled = visible;
            lblSecondDistributor.Enabled = visible;
            chkDeffered.Enabled = visible;
            lblDeffered.Enabled = visible;
            lblIncident.Enabled = visible;
            cmbIncident.Enabled = visible;

            lblNegativePlatform.Enabled = visible;
            chkNegativePlatform.Enabled = visible;

            lblPlatformType.Enabled = visible;
            cmbPlatformType.Enabled = visible;
        }

        //Methods

        private void cmbPaymentType_ValueChanged(object sender, EventArgs e)
        {
            // An empty selection, or a DataValue of another type, clears the payment type.
            TOinstance.Values.PaymentType = cmbPaymentType.SelectedItem != null ? (cmbPaymentType.SelectedItem.DataValue as TOTemplateInstancePaymentTypeVO) : null;
            TOinstance.Values.SetDirty();
            
        }

        private void cmbChannelType_ValueChanged(object sender, EventArgs e)
        {
            // Channel, platform and sequence length follow the same pattern: the selected
            // DataValue is cast with as, giving null when nothing is selected.
            TOinstance.Values.Channel = cmbChannelType.SelectedItem?.DataValue as TOTemplateInstanceChannelTypeVO;
            TOinstance.Values.SetDirty();
        }

        private void cmbPlatformType_ValueChanged(object sender, EventArgs e)
        {
            TOinstance.Values.Platform = cmbPlatformType.SelectedItem?.DataValue as TypeVO;
            TOinstance.Values.SetDirty();
        }

        private void cmbSequenceLength_ValueChanged(object sender, EventArgs e)
        {
            // The as byte? cast gives a value only when DataValue holds a boxed byte; any other
            // type gives null.
            TOinstance.Values.SequenceLength = cmbSequenceLength.SelectedItem?.DataValue as byte?;
            TOinstance.Values.SetDirty();
        }

        private void cmbPayDay_ValueChanged(object sender, EventArgs e)
        {
            // PaymentDueDate stores the item's display text, not its DataValue. It is null when
            // nothing is selected, and both paths mark the instance dirty.
            if (cmbPayDay.SelectedItem != null)
            {
                TOinstance.Values.PaymentDueDate = cmbPayDay.SelectedItem.DisplayText;
                TOinstance.Values.SetDirty();
            }
            else
            {
                TOinstance.Values.PaymentDueDate = null;
                TOinstance.Values.SetDirty();
            }
        }
    }
}
