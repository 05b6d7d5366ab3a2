/*
 * Part of the TOdetailCTRL user control: it fills the template and export-template combos,
 * preloads pay day and priority from institution profile values, and routes toolbar commands to
 * their handlers. Every toolbar click goes through tbmMain_ToolClick, which first commits any
 * pending grid edit and then dispatches by tool key. AutoProposeAmounts writes grid cells with the
 * BeforeCellUpdate handler detached and _canEdit false, then forces a synchronous recalculation so
 * the summaries see the new totals. Export looks up an exporter type per print template in a
 * settings provider and falls back to TOExporterToTemplate when none is configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reactive.Linq;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;

using Serilog;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;

using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;

using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Forms;
using dalnetix.Notifications.Emails;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.WinClient.Controls.TransferOrder;
using ReactiveUI;

using WinControl = System.Windows.Forms.Control;
using System.Drawing.Design;
using System.Threading.Channels;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Rebuilds the summaries after a calculation pass finishes, so the totals reflect the
        /// recalculated cells rather than values from before the pass.
        /// </summary>
        private void CalcManagerOnCalculationsCompleted(object sender, EventArgs e)
        {
            RefreshSummariesInternal();

        }

        /// <summary>
        /// Keeps the user's previous export template when a template with the same data value is
        /// still in the new list; otherwise it selects the first entry. For example, with B
        /// selected and new list [A, B], B stays; with new list [A, C], A is selected at index 0. A
        /// null sequence gives an empty list.
        /// </summary>
        private void SetPrintTemplates(IEnumerable<PrintTemplateVO> templates)
        {
            ValueList valueList = new ValueList();
            foreach (PrintTemplateVO template in templates ?? Enumerable.Empty<PrintTemplateVO>())
            {
                valueList.ValueListItems.Add(template, template.Name);
            }

            // With no tool under this key, nothing is changed and the new list is dropped.
            if (tbmMain.Tools.Exists("tbMain_cmbExportTemplate"))
            {
                // Read before the list is swapped, so the old choice can be looked up in the new
                // list.
                ValueListItem lastSelected = (ValueListItem)((ComboBoxTool)tbmMain.Tools["tbMain_cmbExportTemplate"]).SelectedItem;
                ((ComboBoxTool)tbmMain.Tools["tbMain_cmbExportTemplate"]).ValueList = valueList;
                // With an empty list, the swap still happens but no selection is attempted.
                if (valueList.ValueListItems != null && valueList.ValueListItems.Count > 0) {
                    if (lastSelected != null)
                    {
                        ((ComboBoxTool)tbmMain.Tools["tbMain_cmbExportTemplate"]).SelectedItem = valueList.FindByDataValue(lastSelected.DataValue);
                    }

                    // Covers both the case with no earlier selection and the case where the
                    // earlier template is absent from the new list.
                    if (((ComboBoxTool)tbmMain.Tools["tbMain_cmbExportTemplate"]).SelectedItem == null)
                    {
                        ((ComboBoxTool)tbmMain.Tools["tbMain_cmbExportTemplate"]).SelectedIndex = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Items are appended to whatever cmbTemplate already holds, ordered by Sorder ascending.
        /// Each item carries the template VO as its DataValue, which cmbTemplate_ValueChanged reads
        /// back into TOinstance.
        /// </summary>
        private void populateTemplateCombo(List<TOtemplateVO> pTemplates)
        {
            cmbTemplate.Items.AddRange(pTemplates.OrderBy(t => t.Sorder).Select(t => new ValueListItem
            {
                DisplayText = t.Name,
                DataValue = t
            }).ToArray());
        }       

        /// <summary>
        /// Fills the pay day from an institution profile value when the template's FSM type key has
        /// a profile id in PreloadPayDayForFSMtypeFromProfileId. When a value is found, it goes to
        /// both the model and SelectedPaymentDueDate, and the combo is locked unless
        /// EnablePayDayChangeAfterLoadingFromProfile allows edits. Otherwise the combo is unlocked,
        /// and the default is applied only when pUseDefault is true. A malformed id string makes
        /// new Guid throw; the catch then reports it as an error message.
        /// </summary>
        private void PreloadPayDay(bool pUseDefault)
        {
            // The null-conditional covers a missing Values object as well as a missing
            // institution; both leave the combo untouched.
            if (TOinstance.Values?.Institution == null) return;

            try
            {
                if (MS.PreloadPayDayForFSMtypeFromProfileId.ContainsKey(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey))
                {
                    // The mapped string is parsed as a Guid for each call, then looked up against
                    // the current institution.
                    string payDayProfile = DynFldItemBO.FindValue(new Guid(MS.PreloadPayDayForFSMtypeFromProfileId[TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey]), TOinstance.Values.Institution);

                    if (!string.IsNullOrEmpty(payDayProfile))
                    {
                        TOinstance.Values.PaymentDueDate = payDayProfile;
                        SelectedPaymentDueDate = payDayProfile;
                        cmbPayDay.Enabled = MS.EnablePayDayChangeAfterLoadingFromProfile;
                        // _payDayDisabled is always the inverse of the combo's Enabled state set
                        // on the line above.
                        _payDayDisabled = !MS.EnablePayDayChangeAfterLoadingFromProfile;
                    }
                    else
                    {
                        // With pUseDefault false, the current selection is kept as is.
                        if (pUseDefault)
                            SelectedPaymentDueDate = MS.DefaultPaymentDueDate;

                        // Clears any lock left by an earlier load from a profile, for example
                        // after switching to an institution without a value.
                        cmbPayDay.Enabled = true;
                        _payDayDisabled = false;
                    }
                }
                else
                {
                    if (pUseDefault)
                        SelectedPaymentDueDate = MS.DefaultPaymentDueDate;

                    cmbPayDay.Enabled = true;
                    _payDayDisabled = false;
                }

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Quits without change when there is no institution or no profile Guid for priority. An
        /// empty profile value also keeps the existing priority.
        /// </summary>
        private void PreloadPriority()
        {
            if (TOinstance.Values.Institution == null || !MS.Priority_BoundedProfile.HasValue) return;

            try
            {
                string priority = DynFldItemBO.FindValue(MS.Priority_BoundedProfile.Value, TOinstance.Values.Institution);

                if (!string.IsNullOrEmpty(priority))
                {
                    SelectedPriority = priority;
                    // The model receives the value read back from SelectedPriority, not the raw
                    // profile string.
                    TOinstance.Values.Priority = SelectedPriority;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// With an empty list of enabling priorities, the shipping-date control keeps its current
        /// state. Otherwise it is enabled only when the form is editable, the priority is in the
        /// list, and the user holds the TOShipDateEdit role. Example: the list holds "A",
        /// SelectedPriority is "B", _canEdit is true; the control is disabled and the date cleared.
        /// </summary>
        private void ValidateShippingDateEditabilityBasedOnPriority()
        {
            if (MS.Priority_ValuesEnablingShippingDate.Count > 0 )
            {
                dteShipping.Enabled = _canEdit && MS.Priority_ValuesEnablingShippingDate.Contains(SelectedPriority) && AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TOShipDoc, ActionType.TOShipDateEdit);

                // Clearing depends only on _canEdit and the priority, not on the role. The model
                // gets DateTime.MinValue rather than null.
                if (_canEdit && !MS.Priority_ValuesEnablingShippingDate.Contains(SelectedPriority))
                {
                    dteShipping.Value = null;
                    TOinstance.Values.DateOfShipping = DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Loads a profile item by id, finds its value for the current institution, and stores that
        /// value on the item. The control's Tag receives the item and the label receives its
        /// display name even when pLoadValue is false. With a value and pLoadValue true, the raw
        /// value is shown and, after optional translation, becomes the formula of the
        /// NR_ProfileValue named reference. A malformed pProfileId makes new Guid throw here, with
        /// no catch.
        /// </summary>
        private void LoadProfileValue(string pProfileId, WinControl pSetToControl, WinControl pSetToControlLabel, bool pLoadValue = true)
        {
            if (string.IsNullOrEmpty(pProfileId) || TOinstance.Values.Institution == null)
            {
                return;
            }

            // Only the id is known at construction; ensureLoaded runs before any of the item's
            // values are read.
            DynFldItemBO profileItem = new DynFldItemBO(new DynFldItemVO(new Guid(pProfileId)));
            profileItem.ensureLoaded();

            DynFldItemVO.ItemValue profileItemValue = profileItem.findValue(TOinstance.Values.Institution.Id);
            // Storing the found value on the item means anything reading the control's Tag later
            // sees the institution-specific value.
            profileItem.Values.Value = profileItemValue;

            if (pSetToControl != null)
                pSetToControl.Tag = profileItem;

            if (pSetToControlLabel != null)
                pSetToControlLabel.Text = profileItem.Values.DisplayName;

            if (profileItemValue != null && profileItemValue.Value != null && pLoadValue)
            {
                if (pSetToControl != null)
                {
                    pSetToControl.Text = profileItemValue.Value.ToString();
                }

                string fldValue;
                // Keyed on the raw value string. On a hit the mapped text is used instead, so a
                // value "X" mapped to "Y" makes "Y" the formula. Unmapped values pass through
                // unchanged, and a mapping to an empty string skips the calculation.
                if (MS.TransformProfileValueTable.ContainsKey(profileItemValue.Value.ToString()))
                {
                    fldValue = MS.TransformProfileValueTable[profileItemValue.Value.ToString()];
                }
                else
                {
                    fldValue = profileItemValue.Value.ToString();
                }


                if (!string.IsNullOrEmpty(fldValue))
                {
                    try
                    {
                        // Calculate runs first on the text. If the text is not a valid formula, it
                        // throws before the named reference changes, so NR_ProfileValue keeps its
                        // prior formula and no summary refresh happens.
                        calcManager.Calculate(fldValue);
                        calcManager.NamedReferences["NR_ProfileValue"].Formula = fldValue;

                        RefreshSummaries();
                    }
                    catch (UltraCalcException uce)
                    {
                        // nevyhovujici format hodnoty profilu
                    }
                }
            }
            else if ((profileItem.Values != null) && (pSetToControl != null && pLoadValue))
            {
                // Reached when the institution has no value. The control is blanked so an earlier
                // institution's value does not remain visible.
                pSetToControl.Text = "";
            }
        }
        /// <summary>
        /// Each band is captioned only if the layout contains it. The two Products columns are
        /// accessed by key with no existence check. Each text lookup passes a key and an English
        /// text.
        /// </summary>
        private void localizeGrid()
        {
            if (grdMain.DisplayLayout.Bands.Exists("Products"))
            {
                grdMain.DisplayLayout.Bands["Products"].Header.Caption = SharedStringsHelper.Text("TO_Products", "Products");
                grdMain.DisplayLayout.Bands["Products"].Columns["AveragePriceBrutto"].Header.Caption = SharedStringsHelper.Text("TO_AveragePriceBrutto", "AveragePrice Brutto");
                grdMain.DisplayLayout.Bands["Products"].Columns["FreePiecesFromReturn"].Header.Caption = SharedStringsHelper.Text("TO_FreePiecesFromReturn", "Free pieces in return");
            }
            if (grdMain.DisplayLayout.Bands.Exists("Presents"))
            {
                grdMain.DisplayLayout.Bands["Presents"].Header.Caption = SharedStringsHelper.Text("TO_Presents", "Presents");
            }
            if (grdMain.DisplayLayout.Bands.Exists("Discounts"))
            {
                grdMain.DisplayLayout.Bands["Discounts"].Header.Caption = SharedStringsHelper.Text("TO_Discounts", "Discounts");
            }
        }

        /// <summary>
        /// The template, dirty flag and SelectedTemplateChanged are set before the _isResetting
        /// check, so the model follows the combo even during a reset. In a reset, distributor
        /// filtering, clearing the promotional package, the data refresh, grid enabling and the
        /// stock reload are all skipped.
        /// </summary>
        private void cmbTemplate_ValueChanged(object sender, EventArgs e)
        {
            if (cmbTemplate.SelectedItem != null)
            {
                TOinstance.Values.TOtemplate = cmbTemplate.SelectedItem.DataValue as TOtemplateVO;
                TOinstance.Values.SetDirty();
                TOinstance.SelectedTemplateChanged = true;
                if (_isResetting) return;

                if (TOinstance != null && TOinstance.Values.TOtemplate != null)
                {
                    // The session's copy of the template is looked up by Id, and its
                    // AllowedDistributorsId decides which distributors may stay. An empty list
                    // means no restriction. Example: allowed {d1}, selected d2 and second d1; the
                    // first is cleared, the second kept.
                    TOtemplateVO selectedTemplate = AppSession.Instance.TransferOrderTemplates.FirstOrDefault(x => x.Id == TOinstance.Values.TOtemplate.Id);

                    if (selectedTemplate != null && selectedTemplate.AllowedDistributorsId.Count > 0)
                    {
                        if (this.SelectedDistributor != null && !selectedTemplate.AllowedDistributorsId.Contains(this.SelectedDistributor.Id))
                        {
                            this.SelectedDistributor = null;
                        }
                        if (this.SelectedSecondDistributor != null && !selectedTemplate.AllowedDistributorsId.Contains(this.SelectedSecondDistributor.Id))
                        {
                            this.SelectedSecondDistributor = null;
                        }
                    }

                    // Any promotional package is dropped on every non-reset template change, even
                    // when the distributors were kept.
                    TOinstance.Values.PromotionalPackageId = null;

                }

                // The data is refreshed before the grid is enabled for the new template.
                RefreshData(false);
                EnableGrid();

                // The stock reload after a template change runs only when
                // ReloadStocksAfterTemplateChange is set.
                if (MS.ReloadStocksAfterTemplateChange)
                {
                    ReloadStockAsync();
                }
            }
        }

        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Moving focus and leaving edit mode commit a value still being typed in a cell before
            // a command such as Save or export reads the data.
            panBody.Focus();
            grdMain.PerformAction(UltraGridAction.ExitEditMode);
            
            // Keys that match no case do nothing. Two export keys lead to the same handler.
            switch (e.Tool.Key)
            {
                case "tbData_Save":
                    Save(true, true, false);
                    break;
                case "tbData_SaveAndClose":
                    SaveAndClose();
                    break;
                case "tbData_Refresh":
                    RefreshDemanded();
                    break;
                case "tbData_DeleteTO":
                    DeleteTO();
                    break;
                case "tbData_OpenProduct":
                    EnableProduct();
                    break;
                case "___tbData_TO_ExportItems":
                case "tbData_TO_ExportItems":
                    ExportItems();
                    break;
                case "tbData_AutoProposeAmounts":
                    AutoProposeAmounts();
                    break;
                case "tbData_ApplyDefinedMix":
                    ApplyDefinedMix();
                    break;
                case "tbData_DeliveriesButton":
                    ShowDeliveriesDialog();
                    break;
                case "tbData_ShowVoucherDetail":
                    ShowTransferOrderVouchers();
                    break;
                case "tbData_SendIncidentEmail" :
                    SendIncidentEmail();
                    break;
                case "tbData_UseDoubleclickOnPiecesInPackage" :
                    // Each click toggles the flag and has no other effect.
                    PcsInPackageDoubleClick = !PcsInPackageDoubleClick;
                    break;
                case "tbData_CopyDetailToClipboard":
                    CopyDetailToClipboard();
                    break;
                case "tbData_CheckStocks":
                    ReloadStockAsync();
                    break;
            }
        }

        /// <summary>
        /// Sends an incident email built from the instance and only the active grid row's value.
        /// With no active row, or a cell that holds no TOValueVO, it returns silently. In test
        /// sessions the recipient, CC and BCC are all replaced by the single test address. The
        /// boolean result of SendEmail chooses between the failure and success messages.
        /// </summary>
        private async void SendIncidentEmail()
        {
            TOValueVO selectedValue = grdMain.ActiveRow?.Cells["ToValue"].Value as TOValueVO;

            if (selectedValue == null)
            {
                return;
            }

            // The owner is loaded on demand when it is not yet loaded.
            if (!TOinstance.Values.Owner.IsLoaded)
                new UserBO(TOinstance.Values.Owner).ensureLoaded();

            string address = TOinstance.Values.Institution.Address.EmailWork;
            List<string> cc = MS.IncidentEmail_CC;
            List<string> bcc = MS.IncidentEmail_BCC;

            if(AppSession.Instance.IsTest)
            {
                address = MS.IncidentEmail_TestAddress;
                cc.Clear();
                cc.Add(address);
                bcc.Clear();
                bcc.Add(address);
            }

            if(!await EmailSender.SendEmail(MS.IncidentEmail_TemplateName,new TOInstanceCompositeObject(TOinstance.Values, new List<TOValueVO> { selectedValue }), MS.IncidentEmail_FROM, address, cc, bcc, null))
            {
                StyledMessageBoxFRM.Show(LocalizeKey("TO_EmailErrorHeader", "Sending email failed"), LocalizeKey("TO_EmailErrorBody", "Sending email to institution failed."), StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Denied);

            } else
            {
                StyledMessageBoxFRM.Show(LocalizeKey("TO_EmailHeader", "Sending email succeeded"), LocalizeKey("TO_EmailBody", "Sending email to institution succeeded."), StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Ok);
            }      

        }

        private void ShowTransferOrderVouchers()
        {
            // The voucher form is opened for this instance's Id only.
            GuiRequestor.Instance.DemandFormDisplay(FormTypes.TransferOrderVoucherDetail, TOinstance.Values.Id);
        }

        private void ShowDeliveriesDialog()
        {
            // Flattens the deliveries of every product value into one list, one row per delivery,
            // each tagged with its product's display name. Example: products with 2 and 0
            // deliveries give 2 rows. The delivery type name is null when a delivery has no type.
            List<Delivery> delss = (from x in TOinstance.TOvaluesProducts
                              from del in x.Deliveries
                              select new Delivery
                              {
                                  ProductName = x.Product.DisplayName,
                                  Date = del.Date,
                                  Amount = del.Amount,
                                  IdNo1 = del.IdNo1,
                                  Note = del.Note,
                                  ReturnedAmount = del.ReturnedAmount,
                                  TypeName = del.DeliveryType?.TypeName,
                                  ReturnNumber = del.ReturnNumber,
                                  OriginName = del.OriginName,
                                  Reason = del.Reason,
                                  Alborigen = del.Alborigen,
                                  ExpiryDate = del.ExpiryDate,
                                  Batch = del.Batch,
                                  BoxNumber = del.BoxNumber
                              }).ToList();

            GuiRequestor.Instance.DemandFormDisplay(FormTypes.DeliveriesList, delss, TOinstance.Values.Id);
        }

        private void ApplyDefinedMix()
        {
            // The mix tool's selected item holds the product ids; no selection means nothing
            // happens.
            ValueListItem mix = (ValueListItem)((ComboBoxTool)tbmMain.Tools["tbMain_cmbDefinedMix"]).SelectedItem;

            if (mix != null)
            {
                // A DataValue of any type other than List<Guid> gives null and an early return,
                // the same as an empty mix.
                List<Guid> mixProdIds = mix.DataValue as List<Guid>;

                if (mixProdIds == null || mixProdIds.Count == 0) return;

                // ukazujeme
                foreach (Guid productId in mixProdIds )
                {
                    // Only products present in the grid's data source are marked. Rows that are
                    // disabled or already proposed are skipped.
                    TOValueForGrid val = ((ToValuesInGroups)bsTOvalueForGrid.DataSource).Products.FirstOrDefault(x => x.ToValue.Product.Id == productId);
                    if (val != null && val.ToValue.TOitem.Enabled && !val.IsProposed)
                    {
                        if (val.Flag == null)
                        {
                            val.Flag = LocalizeKey("TO_ProductMix", "Mix");
                        }
                        else if (!val.Flag.Contains(LocalizeKey("TO_ProductMix", "Mix")))
                        {
                            // The Mix text is added once, with a separator only when the flag is
                            // non-empty. Example: "Promo" becomes "Promo, Mix", and "" becomes
                            // "Mix".
                            val.Flag += (val.Flag.Length > 0 ? ", " : "") + LocalizeKey("TO_ProductMix", "Mix");
                        }

                        val.IsProductMix = true;
                    }
                }

                // obarvujeme
                foreach (UltraGridRow row in grdMain.Rows.GetRowEnumerator(GridRowType.DataRow, grdMain.DisplayLayout.Bands["Products"], null))
                {
                    // Colours every row whose mix cell is true, including rows marked by earlier
                    // runs. Rows with false keep their current colour; nothing here clears an
                    // earlier highlight.
                    if ((bool)row.Cells["IsProductMix"].Value)
                    { 
                        row.Appearance.BackColor = highlightedMixProductColor;
                    }
                }
            }
        }

        /// <summary>
        /// Applies server-proposed amounts to the Products rows. The BeforeCellUpdate handler is
        /// detached and _canEdit is set false, so these writes bypass the user-edit rules; both are
        /// restored after the loop. The sort by Pieces happens even when no proposals come back.
        /// </summary>
        private void AutoProposeAmounts()
        {
            List<ProposedAmount> amounts = TOinstance.GetProposedAmounts();

            if (amounts != null && amounts.Count > 0)
            {
                grdMain.BeforeCellUpdate -= this.grdMain_BeforeCellUpdate;
                _canEdit = false;

                var productsX = new Dictionary<Guid, UltraGridRow>();
                foreach (UltraGridRow row in grdMain.Rows.GetRowEnumerator(GridRowType.DataRow, grdMain.DisplayLayout.Bands["Products"], null))
                {
                    if (row.Cells["ToValue"].Value is TOValueVO)
                    {
                        // Maps product Id to grid row. Two rows for the same product would make
                        // Add throw.
                        productsX.Add(((TOValueVO)row.Cells["ToValue"].Value).TOitem.Product.Id, row);
                    }
                }

                UltraGridRow row2;
                foreach (ProposedAmount prp in amounts)
                {
                    if (productsX.ContainsKey(prp.ProductId))
                    {
                        
                        row2 = productsX[prp.ProductId];
                        TOValueVO v = (TOValueVO)row2.Cells["ToValue"].Value;
                        // Only rows that are enabled, visible and editable take a proposal; the
                        // others keep their values and colour.
                        if (v != null && v.TOitem.Enabled && v.TOitem.Visible &&  row2.Activation != Activation.NoEdit)
                        {
                            row2.Cells["IsProposed"].Value = prp.IsProposed;
                            v.IsProposed = prp.IsProposed;

                            // A proposal removes the mix mark: true && !true gives false, while an
                            // unproposed mix row stays true.
                            row2.Cells["IsProductMix"].Value = (bool)row2.Cells["IsProductMix"].Value && !prp.IsProposed;

                            row2.Cells["IsZeroSale"].Value = prp.IsZeroSale;
                            
                            if (prp.Amount != null)
                            {
                                row2.Cells["Pieces"].Value = prp.Amount.Value;
                                v.Value = prp.Amount.Value;
                                // Price and discount are copied from the row's cells so the VO
                                // matches the grid before it is marked dirty.
                                v.Price = (decimal)row2.Cells["Price"].Value;
                                v.Discount = (decimal)row2.Cells["Discount"].Value;
                                v.SetDirty();
                            }

                            if (!string.IsNullOrEmpty(prp.Message))
                            {
                                if (row2.Cells["Flag"].Value == null)
                                {
                                    row2.Cells["Flag"].Value = prp.Message;
                                }
                                else if (!(row2.Cells["Flag"].Value).ToString().Contains(prp.Message))
                                {
                                    // Appends the message, then strips the Mix text and tidies the
                                    // separators. Example: "Mix" plus "Low" gives "Mix, Low", then
                                    // ", Low", then "Low". "A, Mix" plus "Low" gives "A, , Low",
                                    // then "A, Low".
                                    row2.Cells["Flag"].Value = row2.Cells["Flag"].Value?.ToString() + ((row2.Cells["Flag"].Value).ToString().Length > 0 ? ", " : "") + prp.Message;

                                    row2.Cells["Flag"].Value = ((row2.Cells["Flag"].Value).ToString().Replace(LocalizeKey("TO_ProductMix", "Mix"), "")).Replace(", , ", ", ");
                                    if (((row2.Cells["Flag"].Value).ToString()).StartsWith(", "))
                                        row2.Cells["Flag"].Value = ((row2.Cells["Flag"].Value).ToString()).Substring(2);
                                }
                            }

                            // Every processed row takes the proposal's colour, replacing any mix
                            // highlight.
                            row2.Appearance.BackColor = prp.Color;
                        }
                    }
                }

                _canEdit = true;
                grdMain.BeforeCellUpdate += this.grdMain_BeforeCellUpdate;
                // Recalculation runs synchronously so RefreshSummaries sees the new totals.
                // Asynchronous mode is then restored.
                calcManager.CalcFrequency = CalcFrequency.Synchronous;
                calcManager.ReCalc();
                calcManager.CalcFrequency = CalcFrequency.Asynchronous;
                RefreshSummaries();
            }
            grdMain.DisplayLayout.Bands["Products"].SortedColumns.Clear();
            // The second argument requests descending order, so rows with the most pieces come
            // first.
            grdMain.DisplayLayout.Bands["Products"].SortedColumns.Add("Pieces", true);
        }

        private void ExportItems()
        {
            if (TOinstance == null)
            {
                return;
            }
            // Exports only this instance, using the template chosen in the toolbar's export combo.
            ExportItemsUsingExporter(new[] { TOinstance.Values }, tbmMain.Tools["tbMain_cmbExportTemplate"]);
        }

        public static void ExportItemsUsingExporter(IEnumerable<TOtemplateInstanceVO> orders, ToolBase templateCombo)
        {

            // With no template selected in the combo, no export is attempted.
            ValueListItem selectedTemplate = (ValueListItem)((ComboBoxTool)templateCombo).SelectedItem;
            if (selectedTemplate == null)
            {
                return;
            }
            ExportItemsUsingExporter(orders, (PrintTemplateVO)selectedTemplate.DataValue);
        }

        /// <summary>
        /// The settings map a template Id to an assembly-qualified type name. With no entry, or an
        /// empty one, the default TOExporterToTemplate is used.
        /// </summary>
        public static void ExportItemsUsingExporter(IEnumerable<TOtemplateInstanceVO> orders, PrintTemplateVO printTemp)
        {
            if (printTemp == null) return;

            string assemblyQN = string.Empty;
            // On a miss, TryGetValue sets assemblyQN to null, which the IsNullOrEmpty check below
            // handles the same as empty.
            Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.ModuleSettings.ISettingsProvider<PrintTemplateExporterSettingDto>>("PrintTemplateExporterSettingsProvider")
                .Settings.PrintTemplateExporter.TryGetValue(printTemp.Id, out assemblyQN);

            IExportToTemplate exporter;
            try
            {
                if (string.IsNullOrEmpty(assemblyQN))
                {
                    exporter = new TOExporterToTemplate();
                }
                else
                {
                    // GetType is called with throwOnError and ignoreCase true, so an unknown type
                    // name throws here. The catch then shows a warning and the error, and nothing
                    // is exported.
                    exporter = (IExportToTemplate)Activator.CreateInstance(System.Type.GetType(assemblyQN, true, true));
                }

            }
            catch (Exception ex)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgExportFailed", "System is unable to export selected items."), "Export", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AppSession.showErrorMessage(ex);
                return;
            }
            GuiRequestor.Instance.DemandProgress(ProgressTypes.ShowBusy);
            // Export runs synchronously between showing and hiding the busy indicator.
            exporter.Export(orders,printTemp);
            GuiRequestor.Instance.DemandProgress(ProgressTypes.HideBusy);
        }
    }
}
