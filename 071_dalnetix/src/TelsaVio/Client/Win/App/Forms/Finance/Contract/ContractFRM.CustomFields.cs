/*
 * Part of the contract form that builds, validates and edits the custom-field area and several
 * related controls. loadCustomFields clears the old controls and rebuilds a grid of groupboxes
 * from the groupbox visibility rules for the selected role, calling insertComponent for each field
 * and collecting every field value in coFldValList. validateOnTheFly looks up the edited control
 * in _addedControls and checks date and amount rules against the contract. The shared _isChanging
 * flag makes validation and parent-combo handling return early while code sets values. Combo
 * refreshes detach their own ValueChanged or SelectionChanged handlers, so filling a list does not
 * start a reload.
 */
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Social.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using dalnetix.Core.Objects;
using dalnetix.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml;
using WebClient.Mobile.Queries;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
    {
        #region methods

        /// <summary>
        /// Called with the control whose value changed; collects any rule violations into one
        /// message and shows them in a single error box at the end.
        /// </summary>
        private void validateOnTheFly(object sender)
        {
            if (_isChanging)
            {
                return;
            }

            string messages = null;
            // The sender is matched to its tracked entry by hash code; a control that is not
            // tracked ends validation here.
            var previsionedListBOC = _addedControls.Find(p => p.Ctrl.GetHashCode() == sender.GetHashCode());

            if (previsionedListBOC == null)
            {
                return;
            }

            #region Check date range

            if (previsionedListBOC.FieldValue.COField.ValidationType != null)
            {
                // The edited field must not be later than the field keyed ADV_DATE_TO; values are
                // read only after populateCF has run.
                if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "EQORLESS:ADV_DATE_TO")
                {
                    populateCF();

                    // Only the first ADV_DATE_TO field is used because of the break; if either
                    // value fails to parse, no message is added.
                    foreach (var tmpControlCoField in _addedControls.Where(tmpControlCoField => tmpControlCoField.FieldValue.COField.Key == "ADV_DATE_TO"))
                    {
                        DateTime dateFrom, dateTo;
                        // The ADV_DATE_TO value goes into dateFrom and the edited field's value
                        // into dateTo, so the message appears when the edited date is later.
                        if (DateTime.TryParse(tmpControlCoField.FieldValue.Value, out dateFrom) && DateTime.TryParse(previsionedListBOC.FieldValue.Value, out dateTo))
                        {
                            if (dateTo > dateFrom)
                            {
                                messages += string.Format(LocalizeKey("CO_CFDateIsOutOfBorders", "Date of {0} is outside the interval defined by start and end of contract."), previsionedListBOC.FieldValue.COField.DisplayName) + "\r\n";
                            }
                        }

                        break;
                    }
                }
                else if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey.StartsWith("SUM_") && (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey.EndsWith("_COAMMOUNT")))
                {
                    double sumOnAmounts = 0;

                    populateCF();

                    foreach (var tmpPrvBOC in _addedControls.Where(tmpPrvBOC =>
                                                                                  tmpPrvBOC.FieldValue.COField.ValidationType != null &&
                                                                                  tmpPrvBOC.FieldValue.COField.ValidationType.TypeKey == previsionedListBOC.FieldValue.COField.ValidationType.TypeKey))
                    {
                        double adAmount = 0;
                        // Values that do not parse as numbers add nothing to the sum, so an empty
                        // field counts as zero.
                        if (double.TryParse(tmpPrvBOC.FieldValue.Value, out adAmount))
                        {
                            sumOnAmounts += adAmount;
                        }
                    }

                    // With tagged values 300 and 700 against a contract amount of 1000, the sum is
                    // 1000: EQUALS, LOW_EQ and GRE_EQ pass, while GREAT and LOWER each add a
                    // message.
                    if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "SUM_EQUALS_COAMMOUNT")
                    {
                        // This is an exact double comparison, so rounding in the summed values can
                        // produce a mismatch.
                        if (sumOnAmounts != _contract.Amount)
                        {
                            messages += SharedStringsHelper.Text("CO_SumOnCFIsNotEqualCoAmount", "Sum of amounts on tagged Custom fields is not equal to the sum of amounts on contract.") + "\r\n";
                        }
                    }
                    else if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "SUM_GREAT_COAMMOUNT")
                    {
                        if (sumOnAmounts <= _contract.Amount)
                        {
                            messages += SharedStringsHelper.Text("CO_SumOnCFIsLoweOrEqualThanCoAmount", "Sum of amounts on tagged Custom fields is lower or equal to the sum of amounts on contract.") + "\r\n";
                        }
                    }
                    else if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "SUM_LOWER_COAMMOUNT")
                    {
                        if (sumOnAmounts >= _contract.Amount)
                        {
                            messages += SharedStringsHelper.Text("CO_SumOnCFIsBiggerOrEqualThanCoAmount", "Sum of amounts on tagged Custom fields is bigger or equal to the sum of amounts on contract.") + "\r\n";
                        }
                    }
                    else if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "SUM_LOW_EQ_COAMMOUNT")
                    {
                        if (sumOnAmounts > _contract.Amount)
                        {
                            messages += SharedStringsHelper.Text("CO_SumOnCFIsBiggerThanCoAmount", "Sum of amounts on tagged Custom fields is bigger than sum of amounts on contract.") + "\r\n";
                        }
                    }
                    else if (previsionedListBOC.FieldValue.COField.ValidationType.TypeKey == "SUM_GRE_EQ_COAMMOUNT")
                    {
                        if (sumOnAmounts < _contract.Amount)
                        {
                            messages += SharedStringsHelper.Text("CO_SumOnCFIsLowerThanCoAmount", "Sum of amounts on tagged Custom fields is lower than sum of amounts on contract.") + "\r\n";
                        }
                    }
                }
            }

            #endregion

            #region translate special CFs

            // A field marked CF_SIGNATURE_DATE writes its date editor value straight into the
            // contract's PotentialSignDate. This runs whether or not the checks above found
            // problems, and an empty editor leaves the date unchanged.
            if (previsionedListBOC.FieldValue.COField.WriteThroughType != null && previsionedListBOC.FieldValue.COField.WriteThroughType.TypeKey == "CF_SIGNATURE_DATE" && previsionedListBOC.Ctrl is UltraDateTimeEditor &&
                ((UltraDateTimeEditor)previsionedListBOC.Ctrl).Value != null)
            {
                _contract.PotentialSignDate = (DateTime)((UltraDateTimeEditor)previsionedListBOC.Ctrl).Value;
            }

            #endregion

            // messages starts as null and gains text only through +=, so it stays null when every
            // check passed.
            if (messages != null && messages != string.Empty)
            {
                messages = LocalizeKey("msgMissing", "Missing Data:") + "\r\n\r\n" + messages;
                AppMessageBox.Show(messages, "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Rebuilds the whole custom-field grid for the current contract type and role. With
        /// temporaryClone set, field ids are reset and values are copied from _clonnedContract.
        /// Nothing happens while the contract has no type.
        /// </summary>
        private void loadCustomFields(bool temporaryClone, ContractVO pClonnedContract)
        {
            if (_contract.Values.Type == null)
            {
                return;
            }

            #region clear old controls

            // Each tracked editor and its label are disposed before the lists are cleared, so no
            // old control stays alive alongside the new ones.
            foreach (var tmpControl in _addedControls)
            {
                tmpControl.Ctrl.Dispose();
                tmpControl.CtrlLabel.Dispose();
            }

            _addedControls.Clear();
            coFldValList.Clear();

            // The loop runs backwards because disposing a WinForms control removes it from its
            // parent's Controls collection, which would shift the indices of a forward loop.
            for (int i = tlpGeneral.Controls.Count - 1; i >= 0; i--)
            {
                tlpGeneral.Controls[i].Dispose();
            }

            tlpGeneral.Controls.Clear();

            #endregion

            // Visibility uses only the role chosen in cmbRoles, or all of the user's roles when
            // nothing is selected.
            List<RoleVO> roles = new List<RoleVO>();
            if (cmbRoles.SelectedItem != null)
            {
                roles.Add(cmbRoles.SelectedItem.Tag as RoleVO);
            }

            Dictionary<Guid, string> oldValuesById = new Dictionary<Guid, string>();

            _groupboxes = CoGroupboxVisibilityBO.ListGroupboxesForContract(_contract.Values, cmbRoles.SelectedItem != null ? roles : AppSession.Instance.DataOwnerUser.Roles);
            if (temporaryClone)
            {
                oldValuesById = CoGroupboxVisibilityBO.ListValuesForClonnedContract(_clonnedContract, AppSession.Instance.DataOwnerUser.Roles);
            }

            #region calcultate col and rows

            int maxCol = 0;
            int maxRow = 0;
            // The grid is sized from the highest column and row index, so groupboxes at columns 0,
            // 1 and 2 give three columns.
            foreach (CoGroupboxVisibilityVO tmpGV in _groupboxes)
            {
                if (tmpGV.Column > maxCol)
                {
                    maxCol = tmpGV.Column;
                }

                if (tmpGV.Row > maxRow)
                {
                    maxRow = tmpGV.Row;
                }
            }

            tlpGeneral.ColumnStyles.Clear();
            tlpGeneral.RowStyles.Clear();
            tlpGeneral.RowCount = maxRow + 1;
            tlpGeneral.ColumnCount = maxCol + 1;

            for (int i = 0; i <= maxCol; i++)
            {
                // Each column gets a percent weight of 1/(maxCol+1); percent styles are relative,
                // so the columns end up equally wide.
                tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 1f / (maxCol + 1)));
            }

            for (int i = 0; i <= maxRow; i++)
            {
                tlpGeneral.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            #endregion

            foreach (CoGroupboxVisibilityVO tmpGV in _groupboxes)
            {
                #region prepare groupbox

                ImprovedUltraGroupBoxCTRL ugb = new ImprovedUltraGroupBoxCTRL();
                ugb.BeginUpdate();
                ugb.Text = tmpGV.CoGroupbox.Name;
                ugb.Dock = DockStyle.Fill;
                ugb.StyleSetName = IGStyleSetName;

                ImprovedTableLayoutPanelCTRL tlpInner = new ImprovedTableLayoutPanelCTRL();
                tlpInner.SuspendDrawing();
                tlpInner.Height = 20;
                tlpInner.Dock = DockStyle.Top;
                tlpInner.AutoSize = true;
                tlpInner.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tlpInner.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
                // Inner layout: a label column with a fixed or automatic width, a value column
                // that takes the remaining width, and a third column added only when a field in
                // the box logs history.
                tlpInner.ColumnCount = 3;
                if (tmpGV.FirstColAbsWidth != 0)
                {
                    tlpInner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, tmpGV.FirstColAbsWidth));
                }
                else
                {
                    tlpInner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
                }

                tlpInner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));

                if (shouldDisplayHistoryColumn(tmpGV.CoGroupbox.CoFields))
                {
                    tlpInner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
                }

                #endregion

                foreach (CoFieldValueVO tmpCoFldVal in tmpGV.CoGroupbox.CoFields)
                {
                    if (temporaryClone)
                    {
                        // A cloned field loses its id and dirty state, so it is treated as a new
                        // value of the new contract.
                        tmpCoFldVal.Id = Guid.Empty;
                        tmpCoFldVal.ResetDirty();
                        // While the copied value is assigned, _isChanging makes validateOnTheFly
                        // return early, so copying does not trigger validation popups.
                        _isChanging = true;
                        // Old values are copied into editable groupboxes, or into every groupbox
                        // when _CloneByRights is off. An empty old string does not overwrite the
                        // current value.
                        if (tmpGV.EnableEdit || !_CloneByRights)
                        {
                            string oldValue;
                            oldValuesById.TryGetValue(tmpCoFldVal.COField.Id, out oldValue);

                            if (oldValue != string.Empty)
                            {
                                tmpCoFldVal.Value = oldValue;
                            }
                        }

                        _isChanging = false;
                    }

                    //Add edit button to components that shound be editable
                    insertComponent(tmpCoFldVal, tlpInner, tmpGV, tmpGV.EnableEdit && _canEditByRole && _contract.Values.Supplier != "", ConvertContractValueBOToDto(_contract));
                }

                // The height is estimated at 28 pixels per field plus 20 for the groupbox frame,
                // so 5 fields give 140 and 160.
                tlpInner.Height = tmpGV.CoGroupbox.CoFields.Count * 28;
                ugb.Height = tlpInner.Height + 20;
                ugb.Controls.Add(tlpInner);
                tlpGeneral.Controls.Add(ugb, tmpGV.Column, tmpGV.Row);
                // Spans of zero or less are raised to 1, so a groupbox always fills at least its
                // own cell.
                tlpGeneral.SetColumnSpan(ugb, tmpGV.ColumnSpan > 1 ? tmpGV.ColumnSpan : 1);
                tlpGeneral.SetRowSpan(ugb, tmpGV.RowSpan > 1 ? tmpGV.RowSpan : 1);

                // coFldValList ends up holding the field values of every displayed groupbox, in
                // groupbox order.
                coFldValList.AddRange(tmpGV.CoGroupbox.CoFields);
                tlpInner.ResumeDrawing();
                ugb.EndUpdate(false);
            }

        }

        /// <summary>
        /// Decides whether the inner layout needs the third, history column. A null list counts as
        /// having no history fields.
        /// </summary>
        private bool shouldDisplayHistoryColumn(List<CoFieldValueVO> values)
        {
            if (values == null)
            {
                return false;
            }

            return values.Any(w => w.COField.LogHistory);
        }

        private void lstSigners_ValueChanged(object sender, EventArgs e)
        {
            // With no item selected, the position label is cleared and nothing else changes.
            if (lstSigners.SelectedItem == null)
            {
                lblSignerPosition.Text = "";
                return;
            }

            // The position label follows the selected signer, and the change marks the contract
            // dirty so it counts as unsaved.
            lblSignerPosition.Text = ((ContractSignerVO)lstSigners.SelectedItem.DataValue).ContractSignerPosition;
            _contract.Values.SetDirty();
        }


        /// <summary>
        /// Fills the role selector with the roles that have groupboxes for this contract and
        /// selects the first one. It does nothing until both type and state are set.
        /// </summary>
        private void PopulateRoleCombo()
        {
            if (_contract.Values.Type == null || _contract.Values.State == null)
            {
                return;
            }

            List<RoleVO> roles = CoGroupboxVisibilityBO.ListRolesForGroupboxesForContract(_contract.Values, AppSession.Instance.DataOwnerUser.Roles);
            // The selector and its label are shown only when there is more than one role to choose
            // from.
            cmbRoles.Visible = roles.Count > 1;
            lblRole.Visible = (roles.Count > 1);
            cmbRoles.Items.Clear();
            foreach (RoleVO tmpRoleVO in roles)
            {
                cmbRoles.Items.Add(tmpRoleVO.Id, tmpRoleVO.Name).Tag = tmpRoleVO;
            }

            if (roles.Count > 0)
            {
                // The handler is detached while index 0 is set so that filling the combo does not
                // rebuild the custom fields; the caller decides when to load them.
                cmbRoles.ValueChanged -= cmbRoles_ValueChanged;
                cmbRoles.SelectedIndex = 0;
                cmbRoles.ValueChanged += cmbRoles_ValueChanged;
            }

        }

        /// <summary>
        /// Changing the role rebuilds all custom fields with drawing and layout suspended, then
        /// resumes and forces one layout pass.
        /// </summary>
        private void cmbRoles_ValueChanged(object sender, EventArgs e)
        {
            tlpGeneral.SuspendDrawing();
            tlpGeneral.SuspendLayout();
            loadCustomFields(false, null);
            tlpGeneral.ResumeDrawing();
            tlpGeneral.ResumeLayout(true);

        }

        /// <summary>
        /// Asks whether to save only when a supplier and a type are set and the contract is new,
        /// dirty or has a pending contract or attachment save. e.Cancel is never set, so the form
        /// closes after either answer.
        /// </summary>
        private void ContractFRM_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_contract.Values.BeSupplier != null && _contract.Values.Type != null)
            {
                if (_contract.Values.IsNew || _contract.Values.IsDirty || saveDemanded || _attachmentSaveDemanded)
                {
                    DialogResult result = StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"), LocalizeKey("CO_EXIT_BEFORE_SAVED", "You have editted this contract. Would you like to save it before before leaving?"),
                                                      StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                    if (result == DialogResult.Yes)
                    {
                        saveContract();
                    }

                }
            }
        }

        /// <summary>
        /// Refreshes the contract type list for the current supplier kind and parent contract, and
        /// skips the refresh when the list already holds the same types.
        /// </summary>
        private void RepopulateTypeCombo()
        {
            List<string>? allowedChildren = null;
            if (_contract.Values.ParentContract != null)
            {
                // With a parent contract, only child types paired with the parent's type key in
                // ParentChildTypePairs are allowed; without a parent, allowedChildren stays null
                // and all types pass this test.
                allowedChildren = MS.ParentChildTypePairs.Where(x => x.Key == _contract.Values.ParentContract.Type?.TypeKey).Select(x => x.Value).ToList();
            }

            // Because && binds tighter than ||, a type passes when there is no supplier, or it is
            // for persons and the supplier is a PersonVO, or it is for institutions and the
            // supplier is an InstitutionVO. It must also pass the child-type test.
            var coTypes = AppSession.Instance.EditableCoTypes.Where(p =>
                (_contract.Values.BeSupplier == null || p.TypeDetail.IsForPersons && _contract.Values.BeSupplier.GetType().Equals(typeof(PersonVO)) ||
                p.TypeDetail.IsForInstitutions && _contract.Values.BeSupplier.GetType().Equals(typeof(InstitutionVO))) &&
                (allowedChildren == null || allowedChildren.Contains(p.TypeKey))).ToList();

            // The check compares the count and membership of the item tags, so a reordered list
            // with the same types is not rebuilt.
            if (lstCoType.Items.Count == coTypes.Count && lstCoType.Items.Cast<ValueListItem>().All(i => coTypes.Contains(i.Tag)))
            {
                return;
            }

            // The selection handler is off during the refill, so clearing and adding items does
            // not act on the contract type.
            lstCoType.SelectionChanged -= lstCoType_SelectionChanged;

            lstCoType.Items.Clear();
            foreach (var tmpCoType in coTypes)
            {
                lstCoType.Items.Add(tmpCoType.Id, tmpCoType.DisplayName).Tag = tmpCoType;
            }

            lstCoType.SelectionChanged += lstCoType_SelectionChanged;
        }

        /// <summary>
        /// Copies an amount edited in the grid back onto the contract entry with the same id. The
        /// contract is marked dirty even when no entry matches.
        /// </summary>
        private void grdData_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Row.ListObject != null && e.Cell.Row.ListObject.GetType().Equals(typeof(CoEntryVO)))
            {
                foreach (CoEntryVO tmpCoEntryVO in _contract.Values.Entries)
                {
                    if (tmpCoEntryVO.Id.Equals(((CoEntryVO)e.Cell.Row.ListObject).Id))
                    {
                        tmpCoEntryVO.Amount = ((CoEntryVO)e.Cell.Row.ListObject).Amount;
                        tmpCoEntryVO.SetDirty();
                        break;
                    }
                }

                _contract.Values.SetDirty();
            }
        }

        private void grdData_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves to the Amount cell of the next row. On the last row, focus moves to the
            // total label and the total is recalculated. ActiveRow is used without a null check.
            if (e.KeyChar == (char)13)
            {
                if (grdData.ActiveRow.HasNextSibling())
                {
                    UltraGridRow tmpRow = grdData.ActiveRow.GetSibling(SiblingRow.Next);
                    grdData.ActiveCell = tmpRow.Cells["Amount"];
                    e.Handled = true;
                }
                else
                {
                    lblTotalNum.Focus();
                    refreshDataAmount();
                    e.Handled = true;
                }
            }
        }

        private void grdData_AfterCellActivate(object sender, EventArgs e)
        {
            // Only cells whose column allows editing go straight into edit mode when activated.
            if (grdData.ActiveCell != null && grdData.ActiveCell.Column.CellActivation == Activation.AllowEdit)
            {
                grdData.PerformAction(UltraGridAction.EnterEditMode);
            }
        }

        private void tbm_amounts_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tlb_amount_Filters":
                    grdData.DisplayLayout.Override.AllowRowFiltering = ((StateButtonTool)e.Tool).Checked ? DefaultableBoolean.True : DefaultableBoolean.False;
                    // Turning filtering off also clears the filters of every band, so no hidden
                    // rows remain once the filter row is gone.
                    if (!((StateButtonTool)e.Tool).Checked)
                        foreach (var tmpBand in grdData.DisplayLayout.Bands)
                        {
                            tmpBand.ColumnFilters.ClearAllFilters();
                        }

                    break;
                case "tlb_amount_Groupping":
                    grdData.DisplayLayout.Override.AllowGroupBy = ((StateButtonTool)e.Tool).Checked ? DefaultableBoolean.True : DefaultableBoolean.False;
                    if (((StateButtonTool)e.Tool).Checked)
                    {
                        grdData.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                    }
                    else
                    {
                        // Turning grouping off returns to the vertical view and clears each band's
                        // sorted columns, which removes group-by columns as well as sorting.
                        grdData.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
                        foreach (var tmpBand in grdData.DisplayLayout.Bands)
                        {
                            tmpBand.SortedColumns.Clear();
                        }
                    }

                    break;
                case "tlb_amount_Export":
                    ExportToExcel(grdData);
                    break;
            }
        }

        /// <summary>
        /// Shows the parent contract controls only for types listed in ContractTypesWithParents. It
        /// drops an existing parent when the type changed away from the original to a type without
        /// parents, unless _isChanging is set.
        /// </summary>
        private void handleParentVisible()
        {
            bool parentVisible = _contract.Values.Type != null && MS.ContractTypesWithParents.Contains(_contract.Values.Type.TypeKey!);
            lblParentContract.Visible = parentVisible;
            cmbParent.Visible = parentVisible;

            if (_contract.Values != null && _contract.Values.Type != null && originalContractTypeId != _contract.Values.Type.Id && !_isChanging)
            {
                if (_contract.Values.ParentContract != null && !parentVisible)
                {
                    cmbParent.Items.Clear();
                    cmbParent.Text = "";
                    _contract.Values.ParentContract = null;
                    _contract.Values.ParentContractId = Guid.Empty;
                }
            }

        }

        private void cmbParent_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // The detail button opens the parent contract as a dialog after its business object is
            // loaded. Any other editor button clears the parent link and marks the contract dirty.
            if (e.Button.Key == "btnDetail")
            {
                if (_contract.Values.ParentContract != null)
                {
                    ContractBO tmpContractBO = new ContractBO(_contract.Values.ParentContract);
                    tmpContractBO.ensureLoaded();
                    var dict = new Dictionary<string, object>();
                    dict.Add("ShowAsDialog", true);
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, _contract.Values.ParentContract, dict);
                }
            }
            else
            {
                cmbParent.Text = "";
                cmbParent.SelectedItem = null;
                _contract.Values.ParentContract = null;
                _contract.Values.ParentContractId = Guid.Empty;
                _contract.Values.SetDirty();
            }
        }

        /// <summary>
        /// A chosen list item becomes the parent at once and stops the timer. Typed text instead
        /// restarts timParentContract, so the timer fires only after typing pauses.
        /// </summary>
        private void cmbParent_TextChanged(object sender, EventArgs e)
        {
            if (_isChanging)
            {
                return;
            }

            if (cmbParent.SelectedItem != null && cmbParent.SelectedItem.ListObject != null)
            {
                _contract.Values.ParentContract = cmbParent.SelectedItem.ListObject as ContractVO;
                timParentContract.Enabled = false;
                _contract.Values.SetDirty();
                return;
            }

            if (timParentContract.Enabled)
            {
                // Stop followed by Start resets the countdown of a timer that is already running.
                timParentContract.Stop();
                timParentContract.Start();
            }
            else
            {
                timParentContract.Enabled = true;
            }

        }

        private void cmbParent_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        #endregion
    }
}
