/*
 * Handles the contract form's UI events and builds editors for custom contract fields. Switching
 * tabs decides which data gets loaded. Family and history loads run only when their pending flags
 * are set. Attachments load once. The notes count is refreshed through a callback. Typing in the
 * supplier picker queries persons on the first letter and then filters that cached result locally.
 * Amount entries edited in the amount control are written back into `_contract`. `insertComponent`
 * creates one editor per custom field and records it in `_addedControls`, which `enableEdit` later
 * walks to switch editing on or off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Listers;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Windows.DataPresenter;
using Dalnetix.Contract.Service.Contract.Dto;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm,welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
    {
        #region Events

        /// <summary>
        /// Every key check runs on each change. At most one can match, because they compare the
        /// same selected tab key.
        /// </summary>
        private void tabMain_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            if (tabMain.SelectedTab.Key == "tabAmounts")
            {
                // When the flag is set, the New and Delete tools are left as they are. Any visit
                // to another tab has already hidden them, so they stay hidden.
                if (!MS.DisplayGridOnlyInAmounts)
                {
                    tbmMain.Toolbars["tbMain"].Tools["tbMain_New"].SharedProps.Visible = true;
                    tbmMain.Toolbars["tbMain"].Tools["tbMain_Delete"].SharedProps.Visible = true;
                }
            }
            else
            {
                tbmMain.Toolbars["tbMain"].Tools["tbMain_New"].SharedProps.Visible = false;
                tbmMain.Toolbars["tbMain"].Tools["tbMain_Delete"].SharedProps.Visible = false;
            }
            if (tabMain.SelectedTab.Key == "tabContractFamily")
            {
                refreshFamily();
            }
            if (tabMain.SelectedTab.Key == "tabTrialQuestionaires")

            {
                // Returning here ends the handler early, but the later checks could not match
                // anyway because the key is already known.
                if (_contract.Values.Person == null) return;
                // Only questionnaires marked Involved are shown, and `ToList` hands the grid a
                // materialized list rather than a lazy query.
                grdTrialQuest.DataSource = _contract.TrialQuestionairesForDisplay
                    .Where(p => p.Involved).ToList();
            }

            if (tabMain.SelectedTab.Key == "tabAttachment")
            {
                // The flag is set before loading, so later visits to this tab never call
                // `LoadAttachment` again, even if the first call threw.
                if (!isAttachmentLoaded)
                {
                    isAttachmentLoaded = true;
                    LoadAttachment(GetRightsForSectionAndState());
                }
            }

            // The null check covers the case where the commissions list control was never created.
            if (tabMain.SelectedTab.Key == "tabCommissions" && contractListWithToolbarCTRL1 != null)
            {
                contractListWithToolbarCTRL1.RefreshData();
            }
            if (tabMain.SelectedTab.Key == "tabHistory")
            {
                refreshChangeLog();
            }
        }
        /// <summary>
        /// Updates only the family tab caption, using the contract's child count without building
        /// the list control. A contract with no type leaves the caption unchanged.
        /// </summary>
        private void RefreshFamilyCount()
        {
            if (_contract.Values.Type == null) return;

            int count = _contract.GetChildrenCount();
            SetFamilyTabHeader(count);
        }
        private void refreshFamily()
        {
            // Consumes the pending flag: the body runs once per time the flag is raised. The flag
            // is also cleared when the type is null, so such a contract is not retried until the
            // flag is raised again.
            if (_familyRefreshPending) _familyRefreshPending = false;
            else return;
            if (_contract.Values.Type != null)
            {

                // The family list is created lazily on first use, docked to fill its panel, and
                // given the form's style set.
                if (this.familyList == null)
                {
                    this.familyList = new ContractListWithToolbarCTRL(false, false, "ContractFRM_tabContractFamily");
                    this.panContractFamily.Controls.Add(familyList);
                    this.familyList.Dock = DockStyle.Fill;
                    this.familyList.IGStyleSetName = this.IGStyleSetName; 
                }

                // Filters the list to children of this contract. The caption count comes from the
                // rows actually loaded, so three rows give the tab resource text followed by "
                // (3)".
                this.familyList.FilterParentContract = _contract.Values;
                this.familyList.RefreshData();
                this.SetFamilyTabHeader(this.familyList.RowCount);

            }
        }

        private void SetFamilyTabHeader(int count)
        {
            // Builds the caption from the resource string and the count in parentheses, so a count
            // of 4 produces "<resource text> (4)".
            this.tabMain.Tabs["tabContractFamily"].Text =
                dalnetix.Client.Win.SharedStrings.Resources.Strings.tabContractChildren + " (" + count + ")";
        }

        private void refreshChangeLog()
        {
            // Uses the same consume-the-flag pattern as `refreshFamily`.
            if (_historyRefreshPending) _historyRefreshPending = false;
            else return;
            try
            {
                // A deep change log is requested only when the user holds either the Finance or
                // the FinanceWithVat role on the Contracts section.
                var showDeep = AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Contracts, welvolor.dalnetix.Core.Values.ActionType.Finance) ||
                               AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Contracts, welvolor.dalnetix.Core.Values.ActionType.FinanceWithVat);
                var deepLog = _contract.getLogDeep(showDeep);
                // Column names are localized in place before the list reaches the control. Any
                // exception is shown to the user instead of propagating, and because the pending
                // flag is already cleared, nothing is reloaded until it is raised again.
                translateColumnNames(deepLog);
                ChangeLogCTRL.initializeWithChangeList(deepLog);
            }
            catch (Exception _ex)
            {
                AppSession.showErrorMessage(_ex);
            }
        }

        private void refreshNotes()
        {
            // The notes load asynchronously, and `UpdateTabNotesCount` is passed as the callback
            // so the caption is updated once loading finishes.
            noteLister.LoadNotesAsync(_contract.Values, UpdateTabNotesCount);

        }

        private void UpdateTabNotesCount()
        {
            // The caption is looked up through `LocalizationHelper` under the key "tabNotes", with
            // the current caption passed along. The lister's note count is then appended in
            // parentheses.
            this.tabMain.Tabs["tabNotes"].Text = LocalizationHelper.Instance.getResString(
                this, "tabNotes", tabMain.Tabs["tabNotes"].Text) + " (" + noteLister.NotesCount + ")";
        }

        private void NoteListerOnNotesCountChanged(object sender, EventArgs e)
        {
            UpdateTabNotesCount();
        }

        private void grdData_AfterRowActivate(object sender, EventArgs e)
        {
            this.handleAfterRowActivate(sender as UltraGrid);
        }

        private void handleAfterRowActivate(UltraGrid grid)
        {
            // The Id column is taken from the first band of `grdData`. A null Id leaves the
            // current entry unchanged, but the amount display is still refreshed.
            object idObj = grid.ActiveRow.GetCellValue(grdData.DisplayLayout.Bands[0].Columns["Id"]);
            if (idObj != null)
            {
                // The value is cast to Guid, and the entry found becomes `_coEntryVO`, the current
                // entry that `applyAmount` later copies values from.
                _coEntryVO = _contract.getEntryById((Guid)idObj);
                this.contractAmountCZCTRL1.CoEntry = _coEntryVO;
            }
            refreshDataAmount();
        }

        private void enableControl(bool pValue)
        {
            // The requested state is ANDed with two conditions: the contract must have a non-empty
            // Supplier and a Type. So `enableControl(true)` on a contract without a type still
            // disables every listed tool and `enableEdit`.
            pValue &= _contract.Values.Supplier != ""  && _contract.Values.Type != null;

            tbmMain.Toolbars["tbMain"].Tools["tbMain_Delete"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_New"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_Refresh"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_Save"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_Validate"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_ImportCustomFields"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_ImportCustomFieldsFromExcel"].SharedProps.Enabled = pValue;
            tbmMain.Toolbars["tbMain"].Tools["tbMain_ExportCustomFieldsToExcel"].SharedProps.Enabled = pValue;

            // The FSM toolbar is optional, so its existence is checked before all of its tools are
            // switched.
            if (tbmMain.Toolbars.Exists("tbData_FSM"))
            {            
                foreach (var item in tbmMain.Toolbars["tbData_FSM"].Tools)
                {
                    item.SharedProps.Enabled = pValue;
                }
            }
    
            enableEdit(pValue);
        }

        private void enableEdit(bool pValue)
        {
            // Contract types listed in `NoAmountsCoTypes` keep the amount control disabled
            // whatever `pValue` is.
            if (_contract.Values.Type != null && MS.NoAmountsCoTypes.Contains(_contract.Values.Type.TypeKey))
            {
                this.contractAmountCZCTRL1.Enabled = false;
            }
            else
            {
                this.contractAmountCZCTRL1.Enabled = pValue; 
            }

            // The notes lister is disabled for new contracts even when editing is allowed.
            noteLister.Enabled = pValue && !_contract.Values.IsNew;
            lstSigners.Enabled = pValue;              
            cmbParent.ReadOnly = !pValue;
            foreach (ControlCoField v in _addedControls)
            {
                // A custom field editor is enabled only when the user has the role right, its
                // group box allows editing, and `pValue` is true.
                v.Ctrl.Enabled = _canEditByRole && v.grpBox.EnableEdit & pValue;
            }

            cmbParent.ButtonsRight["btnDelete"].Enabled = pValue;
            // The Detail button is enabled unconditionally, unlike the Delete button, which
            // follows `pValue`.
            cmbParent.ButtonsRight["btnDetail"].Enabled = true;
        }

        private void lstSupplierPicker_TextChanged(object sender, EventArgs e)
        {
            // `comboChanging` blocks re-entry while this handler changes the combo's items or text
            // itself.
            if (comboChanging)
                return;
            // A picked item carries a DataRow, and the person is built from the parsed "Pers_Id"
            // and "Workpl_Id" values of that row.
            if (lstSupplierPicker.SelectedItem != null && lstSupplierPicker.SelectedItem.DataValue != null)
            {
                DataRow myDR = (DataRow)lstSupplierPicker.SelectedItem.DataValue;
                PersonBO myBO = new PersonBO((Guid)new GuidConverter().ConvertFromString(myDR["Pers_Id"].ToString()), (Guid)new GuidConverter().ConvertFromString(myDR["Workpl_Id"].ToString()));

                // The guard stays raised while `browsePersonWorker` updates the combo. After that,
                // the customer-change handling runs and focus moves to the contract type combo.
                comboChanging = true;
                lstSupplierPicker.DropDownStyle = DropDownStyle.Default;
                this.browsePersonWorker(myBO);
                comboChanging = false;
                HandleRepOrCustomerChange();
                lstCoType.Focus();

                return;
            }

            // The first typed letter triggers a server query by that letter. The result is kept in
            // `_personsDS`, keyed by Workpl_Id, for the filtering that follows. Errors while
            // filling the items are swallowed.
            if (lstSupplierPicker.Text.Length == 1)
            {
                this.comboChanging = true;
                this.lstSupplierPicker.Items.Clear();
                this.comboChanging = false;
                String str = lstSupplierPicker.Text;
                _personsDS = PersonBO.listByFirstLastNamesLetterDS(str, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, false,DateTime.Now, AppSession.Instance.FilterByTag);
                _personsDS.Tables[0].PrimaryKey = new DataColumn[] { _personsDS.Tables[0].Columns["Workpl_Id"] }; 
                try
                {
                    foreach (DataRow myDR in _personsDS.Tables[0].Rows)
                    {
                        this.lstSupplierPicker.Items.Add(myDR, myDR["Pers_SortName"].ToString());
                    }
                }
                catch 
                { }
                
                return;
            }

            // Longer text filters the cached rows locally by a case-insensitive prefix of
            // "Pers_SortName". For example, typing "Ma" after "M" keeps only names starting with
            // "ma". If nothing was cached, the list stays empty, and empty text does nothing.
            if (lstSupplierPicker.Text.Length != 0)
            {
                String str = lstSupplierPicker.Text;
                this.comboChanging = true;
                this.lstSupplierPicker.Items.Clear();
                // The typed text is written back after `Items.Clear`, still under the guard, so
                // the user's input is kept.
                this.lstSupplierPicker.Text = str;
                this.comboChanging = false;
                if (_personsDS != null && _personsDS.Tables.Count > 0)
                {
                    foreach (DataRow myDR in _personsDS.Tables[0].Rows)
                    {
                        if (myDR["Pers_SortName"].ToString().ToLower().StartsWith(this.lstSupplierPicker.Text.ToLower()))
                        {
                            this.lstSupplierPicker.Items.Add(myDR, myDR["Pers_SortName"].ToString());
                        }
                    }
                }
                return;
            }

        }

        private void lstSupplierPicker_Leave(object sender, EventArgs e)
        {
            this.EnableLinkButtons();
            // Leaving the picker refreshes the link buttons and resets the temporary-clone flag.
            this._temporaryClone = false;
        }
        void translateColumnNames(System.Collections.Generic.List<ChangeLogColumnVO> deepLog)
        {
            foreach (var item in deepLog)
            {
                // Each name is looked up under "cl" plus the raw name, with the raw name as the
                // fallback. For example, "Amount" is looked up as "clAmount".
                item.ColumnName = LocalizeKey("cl" + item.ColumnName, item.ColumnName);
            }
        }
        private void lstSupplierPicker_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Pressing Enter in the picker reloads the form data.
            if (e.KeyChar == '\r')
            {
                this.refreshData();
            }
        }

        private void contractAmountCZCTRL1_AmountApplied(CoEntryVO _coEntry)
        {
            // The boolean returned by `applyAmount` is discarded here.
            applyAmount(_coEntry);
        }

        private void contractAmountCZCTRL1_AmountCreated(CoEntryVO _coEntry)
        {
            // The entry passed by the event is not used, because `addNewAmount` works on its own.
            addNewAmount();
        }

        private bool applyAmount(CoEntryVO _coEntry)
        {
            // New entries are added through the contract. Existing ones are matched in
            // DisplayEntries by the Id of the passed entry, and their six fields are copied from
            // `_coEntryVO`.
            if (_coEntryVO.IsNew)
                _contract.addEntry(_coEntryVO);
            else
            {
                CoEntryVO vOld = null;
                foreach (CoEntryVO entry in _contract.Values.DisplayEntries)
                {
                    if (entry.Id.Equals(_coEntry.Id))
                    {
                        vOld = entry;
                        break;
                    }
                }

                // If no entry matches, nothing is copied, but the contract is still marked dirty
                // and the display is rebuilt.
                if (vOld != null)
                {
                    vOld.Amount = _coEntryVO.Amount;
                    vOld.AmountProposed = _coEntryVO.AmountProposed;
                    vOld.AmountFor = _coEntryVO.AmountFor;
                    vOld.CostCenter = _coEntryVO.CostCenter;
                    vOld.DueDate = _coEntryVO.DueDate;
                    vOld.AmountDesc = _coEntryVO.AmountDesc;
                }
            }

            // The contract is marked dirty before the items dataset and the amount view are
            // rebuilt. The method returns true on every path.
            _contract.Values.SetDirty();

            initializeItemsDS();

            refreshDataAmount();
            return true;
        }

        #endregion

        #region Custom

        private void EnsureCoTypeIsInCombo(CoTypeVO pCoType)
        {
            if (pCoType == null)
                return;
            // Linear scan by Id. Every item's Tag must be a CoTypeVO, or the cast throws. When a
            // match is found, the combo is left unchanged.
            foreach (ValueListItem item in lstCoType.Items)
            {
                if (((CoTypeVO)item.Tag).Id.Equals(pCoType.Id))
                    return;
            }
            // The Id is used as the data value and DisplayName as the text, and the Tag holds the
            // VO so later scans can compare Ids.
            var addedValueListItem = lstCoType.Items.Add(pCoType.Id, pCoType.DisplayName);
            addedValueListItem.Tag = pCoType;
        }
      

        /// <summary>
        /// Returns null when the panel or field value is null, or when the field type is unknown.
        /// Otherwise it adds three controls to the panel: label, editor, and either a history icon
        /// or a zero-size label. The wrapper is returned and stored in `_addedControls`.
        /// </summary>
        ControlCoField insertComponent(CoFieldValueVO pCoFieldValue, TableLayoutPanel pPanel, CoGroupboxVisibilityVO pGroupBox, bool pEnableEditor, ContractDto contractDto)
        {
            if (pPanel == null || pCoFieldValue == null)
                return null;
            // For "combo_workplaces" with a supplier that is not a PersonVO, this plain Control
            // stays in place and is added to the panel as the editor.
            var ctrl = new Control();
            var lbl = new UltraLabel();
            switch (pCoFieldValue.COField.Type)
            {
                case "string":
                    // Text-style editors are given the label control so the two are linked.
                    ctrl = new UltraTextEditorWithEditorCTRL(GuiRequestor.CtrlDisplayTypes.TextEditor) { LabelControl = lbl };
                    break;
                case "person_from_database":
                case "institution_from_database":
                    ctrl = new PersInstSelectorCTRL();
                    ((PersInstSelectorCTRL)ctrl).ItemSelected += newControl_TextChanged;
                    break;
                case "targets_from_database":
                    ctrl = new UltraTextEditorWithEditorCTRL(GuiRequestor.CtrlDisplayTypes.PersInstSelectorGrid) { LabelControl = lbl };
                    break;
                case "combo_workplaces":
                    if (_contract.Values.BeSupplier is PersonVO)
                    {
                        ctrl = new UltraComboEditor { DropDownStyle = DropDownStyle.DropDown };
                                               ((UltraComboEditor)ctrl).ValueChanged += ContractFRM_ValueChanged;
                    }
                    break;
                case "valuelist":
                    ctrl = new UltraComboEditor { DropDownStyle = DropDownStyle.DropDown };
                    ((UltraComboEditor)ctrl).ValueChanged += ContractFRM_ValueChanged;
                    break;
                case "integer":
                    // Numeric editors are nullable with empty null text. A mask from MS is applied
                    // only when one is configured.
                    ctrl = new UltraNumericEditor { NumericType = NumericType.Integer, Nullable = true, NullText = "" };
                    if (!String.IsNullOrEmpty(this.MS.IntegerMaskInput)) ((UltraNumericEditor)ctrl).MaskInput = this.MS.IntegerMaskInput; 
                    ((UltraNumericEditor)ctrl).Appearance.TextHAlign = HAlign.Left;
                    ((UltraNumericEditor)ctrl).ValueChanged += newControl_TextChanged;
                    break;
                case "url":
                    ctrl = new LinkLabelWithEditorCTRL { LabelControl = lbl };
                    break;
                case "double":
                    ctrl = new UltraNumericEditor { NumericType = NumericType.Double, Nullable = true, NullText = "" };
                    if (!String.IsNullOrEmpty(this.MS.DoubleMaskInput)) ((UltraNumericEditor)ctrl).MaskInput = this.MS.DoubleMaskInput; 
                    ((UltraNumericEditor)ctrl).Appearance.TextHAlign = HAlign.Left;
                    ((UltraNumericEditor)ctrl).ValueChanged += newControl_TextChanged;
                    break;
                case "date":
                    ctrl = new UltraDateTimeEditor();
                    ((UltraDateTimeEditor)ctrl).ValueChanged += newControl_TextChanged;
                    break;
                case "datetime":
                    // Unlike "date", this mask includes the time part.
                    ctrl = new UltraDateTimeEditor { MaskInput = "{date} {time}" };
                    ((UltraDateTimeEditor)ctrl).ValueChanged += newControl_TextChanged;
                    break;
                case "multivalue":
                    ctrl = new MultiSelectComboCTRL();
                    ((MultiSelectComboCTRL)ctrl).SelectionChanged += ContractFRM_SelectionChanged;
                    break;
                default:
                    return null;
            }
            // The value is set after the type-specific ValueChanged or selection handlers are
            // attached, but before the TextChanged and Validated handlers added further down.
            this.UpdateControlValue(ctrl, pCoFieldValue, contractDto, true, pEnableEditor);
            // The label text is localized by field key, falling back to DisplayName. Control names
            // are also derived from DisplayName.
            lbl.Text = LocalizeKey(pCoFieldValue.COField.Key, pCoFieldValue.COField.DisplayName);
            lbl.Name = "lbl" + pCoFieldValue.COField.DisplayName;
            lbl.AutoSize = true;
            lbl.Appearance.TextVAlign = VAlign.Bottom;

            ctrl.Name = pCoFieldValue.COField.DisplayName;
            ctrl.Size = new Size(200, 21);
            ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            ControlCoField.SetEnabled(ctrl, pEnableEditor);
            if (ctrl is UltraTextEditorWithEditorCTRL)
            {
                ((UltraTextEditorWithEditorCTRL)ctrl).TextChanged += newControl_TextChanged;
                ((UltraTextEditorWithEditorCTRL)ctrl).Validated += newControl_Validated;
            }
            lbl.Anchor = AnchorStyles.Left;
            // Mandatory fields get `MandatoryStyleSetName`, other fields the form's style. Only
            // UltraControlBase and AppBaseUserControl editors receive either style.
            if (pCoFieldValue.COField.IsMandatory)
            {
                if (ctrl is UltraControlBase)
                    ((UltraControlBase)ctrl).StyleSetName = MandatoryStyleSetName;
                else if (ctrl is AppBaseUserControl)
                    ((AppBaseUserControl)ctrl).IGStyleSetName = MandatoryStyleSetName;
            }
            else
            {
                if (ctrl is UltraControlBase)
                    ((UltraControlBase)ctrl).StyleSetName = IGStyleSetName;
                else if (ctrl is AppBaseUserControl)
                    ((AppBaseUserControl)ctrl).IGStyleSetName = IGStyleSetName;
            }
            lbl.StyleSetName = IGStyleSetName;
            ctrl.TextChanged += newControl_TextChanged;
            ctrl.Validated += newControl_Validated;
            pPanel.Controls.Add(lbl);
            pPanel.Controls.Add(ctrl);
            // The history icon's Tag holds the field value, which is the object `btnHistory_Click`
            // receives through the icon.
            if (pCoFieldValue.COField.LogHistory)
            {
                var picBoxCnr = new UltraPictureBox
                                    {
                                        Margin = new Padding(0, 2, 0, 0),
                                        Padding = new Padding(0),
                                        Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName("history.png"),
                                        Size = new Size(25, 25),
                                        Tag = pCoFieldValue,
                                        Cursor = Cursors.Hand
                                    };
                picBoxCnr.Click += btnHistory_Click;
                this.ToolTipManager.SetUltraToolTip(picBoxCnr, new UltraToolTipInfo(LocalizeKey("btnShowHistory", "Show history"), ToolTipImage.Info, null, DefaultableBoolean.True));
                pPanel.Controls.Add(picBoxCnr);

            }
            else
            {
                // The zero-size label fills the third cell, so each field takes the same number of
                // panel slots whether or not it logs history.
                var lblEmpty = new UltraLabel {Size = new Size(0, 0)};
                pPanel.Controls.Add(lblEmpty);
            }

            var result = new ControlCoField(ctrl, lbl, pCoFieldValue, pPanel, pGroupBox);
            // Registering the wrapper lets `enableEdit` later toggle this editor together with the
            // other custom fields.
            _addedControls.Add(result);

            return result;
        }

        #endregion
    }
}
