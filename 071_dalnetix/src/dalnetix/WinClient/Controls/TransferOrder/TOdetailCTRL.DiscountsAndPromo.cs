/*
 * Keeps the transfer-order detail header and product grid in step with the order held in
 * TOinstance.Values. It fills the bill-to and distributor-code editors and defaults them when the
 * order has no value yet. Grid handlers work out free pieces from a chosen sales discount or ratio
 * and switch FidelDiscount and FreePieces cells on and off according to module settings. The
 * global discount trackbar and numeric editor drive each other, and may spread the discount over
 * products, run Verify and copy the results back into grid rows. The choice of promotional package
 * is stored, the data is reloaded and the package's product rows are coloured. The handlers share
 * TOinstance, the _trackGlobalDiscount_Reseting and _isRefreshing flags, and the grid's binding
 * source.
 */
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrder.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Infragistics.Win.UltraWinCalcManager;
using System.Linq;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Rebuilds the bill-to list from scratch on every call, so repeated calls never stack
        /// duplicate items. When the order has no institution, the list is left empty.
        /// </summary>
        private void preloadBillToAddress()
        {
            cmbBillToAddress.Items.Clear();

            if (TOinstance.Values.Institution == null)
            {
                return;
            }

            // Chain providers are loaded on demand so the check below sees the real provider list.
            if (TOinstance.Values.Institution.ChainLoaded == false)
            {
                new InstitutionBO(TOinstance.Values.Institution).loadChain();
            }

            // The handler is detached while items are added and selected in code, so these
            // programmatic selections do not run cmbBillToAddress_ValueChanged. It is attached
            // again at the end.
            cmbBillToAddress.ValueChanged -= cmbBillToAddress_ValueChanged;
            // With no chain providers, the institution itself is the only bill-to choice.
            if (TOinstance.Values.Institution.ChainProviders == null || TOinstance.Values.Institution.ChainProviders.Count == 0)
            {
                ValueListItem item = new ValueListItem();
                // Loading is forced when the address is missing so the label can show it. If the
                // address is still null, the label is just the company name and a trailing space.
                if (TOinstance.Values.Institution.IsLoaded == false || TOinstance.Values.Institution.Address == null)
                {
                    new InstitutionBO(TOinstance.Values.Institution).ensureLoaded();
                }
                item.DisplayText = TOinstance.Values.Institution.CompanyName + " " + (TOinstance.Values.Institution.Address != null ? TOinstance.Values.Institution.Address.DisplayName : "");
                item.DataValue = TOinstance.Values.Institution;
                cmbBillToAddress.Items.Add(item);

                // A default is set only when the order has no bill-to yet. An existing bill-to is
                // kept, and the combo selection is not touched here.
                if (TOinstance.Values.BillToInstitution == null)
                {
                    cmbBillToAddress.SelectedItem = item;
                    TOinstance.Values.BillToInstitution = cmbBillToAddress.SelectedItem.DataValue as InstitutionVO;
                    TOinstance.PopulateBillToInstitution();
                }
            }
            else
            {
                // Each provider becomes one item, in ChainProviders order.
                foreach (InstitutionVO provider in TOinstance.Values.Institution.ChainProviders)
                {
                    ValueListItem item = new ValueListItem();
                    if (provider.IsLoaded == false || provider.Address == null)
                    {
                        new InstitutionBO(provider).ensureLoaded();
                    }
                    item.DisplayText = provider.CompanyName + " " + (provider.Address != null ? provider.Address.DisplayName : "");
                    item.DataValue = provider;
                    cmbBillToAddress.Items.Add(item);

                }

                // This branch means at least one provider exists, so index 0 is valid and the
                // first provider becomes the default.
                if (TOinstance.Values.BillToInstitution == null)
                {
                    cmbBillToAddress.SelectedIndex = 0;
                    TOinstance.Values.BillToInstitution = cmbBillToAddress.SelectedItem.DataValue as InstitutionVO;
                    TOinstance.PopulateBillToInstitution();
                }
            }
            cmbBillToAddress.ValueChanged += cmbBillToAddress_ValueChanged;
        }

        /// <summary>
        /// Stops the grid's own error reporting and resets the active cell to a new default
        /// instance of the column's type, such as 0 for an int column. BaseVO columns are left
        /// alone, and types that cannot be built this way throw an exception that is swallowed.
        /// Leaving edit mode afterwards lets the user move on.
        /// </summary>
        private void grdMain_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            e.RaiseErrorEvent = false;
            try
            {
                if (grdMain.ActiveCell != null && !grdMain.ActiveCell.Column.DataType.Equals(typeof(BaseVO)))
                {
                    grdMain.ActiveCell.Value = Activator.CreateInstance(grdMain.ActiveCell.Column.DataType);
                }
            }
            catch
            {
            }
            e.StayInEditMode = false;
        }

        /// <summary>
        /// Calculation and notification processing are both suspended, and nothing in this class
        /// resumes them.
        /// </summary>
        public void disableCalcManger()
        {
            calcManager.SuspendCalc();
            calcManager.SuspendNotificationProcessing();
        }

        /// <summary>
        /// When pLoadValue is true, the stored code is discarded and a default is picked. When it
        /// is false, the stored DistributorCode is kept and shown.
        /// </summary>
        private void RefreshDistributorCode(bool pLoadValue = true)
        {
            // If the template or distributor is missing, or module settings hide teDistributorCode
            // for the template's FSM type, the code is blanked and the order is marked dirty.
            if (TOinstance.Values == null || TOinstance.Values.TOtemplate == null || TOinstance.Values.Distributor == null
                || MS.HiddenControlsByFSMType.Any(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey && p.ControlName == "teDistributorCode"))
            {
                teDistributorCode.Text = "";
                TOinstance.Values.DistributorCode = "";
                TOinstance.Values.SetDirty();
                return;
            }

            teDistributorCode.Items.Clear();
            List<DistributorInstitutionCodeVO> basic = DistributorInstitutionCodeBO.List(TOinstance.Values.Distributor, TOinstance.Values.Institution, TOinstance.Values.Date, false, true);
            teDistributorCode.Items.AddRange(basic.Select(x => new ValueListItem(x, x.CustomerCode)).ToArray());
            // Users with the ChangeDistributorCode right and an enabled editor may type free text
            // (DropDown). Everyone else can only pick from the list.
            teDistributorCode.DropDownStyle = AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.ChangeDistributorCode) && teDistributorCode.Enabled
                ? DropDownStyle.DropDown
                : DropDownStyle.DropDownList;

            // A stored code that is not among the listed codes is added as an extra item with a
            // null data value, so it still shows. Otherwise the item whose display text matches is
            // selected.
            if (!pLoadValue &&  TOinstance.Values.DistributorCode != null)
            {
                if (basic.All(p => p.CustomerCode != TOinstance.Values.DistributorCode))
                {
                    ValueListItem newItem = new ValueListItem(null, TOinstance.Values.DistributorCode);
                    teDistributorCode.Items.Add(newItem);
                    teDistributorCode.SelectedItem = newItem;
                }
                else
                {
                    foreach (ValueListItem item in teDistributorCode.Items)
                    {
                        if (item.DisplayText == TOinstance.Values.DistributorCode)
                        {
                            teDistributorCode.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            else
            {
                // The code is cleared and is set on its own only when exactly one code exists,
                // which also reloads stock. With zero or several codes it stays empty.
                TOinstance.Values.DistributorCode = "";
                if (basic.Count == 1)
                {
                    teDistributorCode.SelectedIndex = 0;
                    TOinstance.Values.DistributorCode = teDistributorCode.Text;
                    ReloadStockAsync();
                }
            }
        }

        private void calcManager_FormulaSyntaxError(object sender, FormulaSyntaxErrorEventArgs e)
        {
            AppSession.showErrorMessage(new Exception(e.ErrorDisplayText));
        }

        private void calcManager_CalculationsCompleted(object sender, EventArgs e)
        {
            // The calculation manager can raise this event after the grid has started disposing,
            // so the layout is not touched then.
            if (grdMain.IsDisposed || grdMain.Disposing)
                return;
            // Multi-column header sorting is switched on only after calculations have finished.
            grdMain.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
        }

        private void teDistributorCode_Validated(object sender, EventArgs e)
        {
            // Stock is reloaded only when the text really changed.
            if (TOinstance.Values.DistributorCode == teDistributorCode.Text)
            {
                return;
            }
            TOinstance.Values.DistributorCode = teDistributorCode.Text;
            ReloadStockAsync();
        }

        /// <summary>
        /// Two module settings make FidelDiscount and FreePieces exclude each other. For example,
        /// entering FidelDiscount 5 sets FreePieces to 0 and disables it, and entering 0 re-enables
        /// FreePieces with the column's own activation. The casts expect decimal and int cell
        /// values.
        /// </summary>
        private void grdMain_AfterExitEditMode(object sender, EventArgs e)
        {
            if (MS.ClearAndDisableFreePiecesIfDiscount2Set && grdMain.ActiveCell.Column.Key == "FidelDiscount")
            {
                if (grdMain.ActiveCell.Value != null && (decimal)grdMain.ActiveCell.Value != 0)
                {
                    grdMain.ActiveCell.Row.Cells["FreePieces"].Value = 0;
                    grdMain.ActiveCell.Row.Cells["FreePieces"].Activation = Activation.Disabled;
                }
                else
                {
                    grdMain.ActiveCell.Row.Cells["FreePieces"].Activation = grdMain.ActiveCell.Column.CellActivation;
                }
            }
            if (MS.DisableDiscount2IfFreePiecesSet && grdMain.ActiveCell.Column.Key == "FreePieces")
            {
                if (grdMain.ActiveCell.Value != null && (int)grdMain.ActiveCell.Value != 0)
                {
                    // This direction only disables FidelDiscount and does not clear its value.
                    grdMain.ActiveCell.Row.Cells["FidelDiscount"].Activation = Activation.Disabled;
                }
                else
                {
                    grdMain.ActiveCell.Row.Cells["FidelDiscount"].Activation = grdMain.ActiveCell.Column.CellActivation;
                }
            }
        }
     
        /// <summary>
        /// Handles a pick in a row's discount/ratio list. The picked item is either a
        /// SalesDiscountVO or a Ratio, and no pick resets the row.
        /// </summary>
        private void grdMain_CellListSelect(object sender, CellEventArgs e)
        {
            TOValueVO origTOValue = e.Cell.Row.Cells["ToValue"].Value as TOValueVO;

            if (e.Cell == null || e.Cell.ValueList == null || origTOValue == null)
            {
                return;
            }
            object selectedItem = e.Cell.ValueList.GetValue(e.Cell.ValueList.SelectedItemIndex);
            if (selectedItem == null)
            {
                // An empty pick zeroes both piece counts and drops the discount link, so the row
                // no longer counts as manually chosen.
                e.Cell.Row.Cells["Pieces"].Value = 0;
                e.Cell.Row.Cells["FreePieces"].Value = 0;
                origTOValue.DistributorActionCode = null;
                origTOValue.TODiscount = null;
                origTOValue.RatioSelectedManually = false;
                return;
            }
            origTOValue.RatioSelectedManually = true;
            if (selectedItem.GetType().Equals(typeof(SalesDiscountVO)))
            {
                SalesDiscountVO discount = e.Cell.ValueList.GetValue(e.Cell.ValueList.SelectedItemIndex) as SalesDiscountVO;
                // Pieces is raised to PaidPieces when it is empty, zero or below that minimum, and
                // FreePieces then takes the discount's free count.
                if (e.Cell.Row.Cells["Pieces"].Value == null || (int)e.Cell.Row.Cells["Pieces"].Value == 0 || (int)e.Cell.Row.Cells["Pieces"].Value < discount.PaidPieces)
                {
                    e.Cell.Row.Cells["Pieces"].Value = discount.PaidPieces;
                    e.Cell.Row.Cells["FreePieces"].Value = discount.FreePieces;
                }
                else if (discount.PaidPieces != 0)
                {
                    // Free pieces are granted per whole block of paid pieces, using integer
                    // division. For example, Pieces 25 with a 10+2 discount gives 25/10=2, times
                    // 2, so 4 free pieces.
                    e.Cell.Row.Cells["FreePieces"].Value = (int)e.Cell.Row.Cells["Pieces"].Value / discount.PaidPieces * discount.FreePieces;
                }
                else
                {
                    // A zero PaidPieces would divide by zero, so free pieces are set to 0.
                    e.Cell.Row.Cells["FreePieces"].Value = 0;
                }

                // The percentage is copied only when present. Otherwise the Discount cell and
                // origTOValue.Discount keep their earlier values.
                if (discount.Percentage != null)
                {
                    e.Cell.Row.Cells["Discount"].Value = discount.Percentage;
                }
                origTOValue.DistributorActionCode = discount.DistributorActionCode;
                origTOValue.TODiscount = discount;
                if (discount.Percentage != null)
                {
                    origTOValue.Discount = Convert.ToDecimal(discount.Percentage.Value);
                }
            }
            else if(selectedItem.GetType().Equals(typeof(welvolor.dalnetix.Core.Values.TransferOrder.Ratio)))
            {
                Ratio ratio = e.Cell.ValueList.GetValue(e.Cell.ValueList.SelectedItemIndex) as Ratio;
                // Unlike sales discounts, Pieces is filled only when it is empty or zero, not when
                // it is below ratio.Pieces.
                if (e.Cell.Row.Cells["Pieces"].Value == null || (int)e.Cell.Row.Cells["Pieces"].Value == 0)
                {
                    e.Cell.Row.Cells["Pieces"].Value = ratio.Pieces;
                    e.Cell.Row.Cells["FreePieces"].Value = ratio.FreePieces;
                }
                else if (ratio.Pieces != 0)
                {
                    // For example, Pieces 7 with ratio 3:1 gives 7/3=2, times 1, so 2 free pieces.
                    e.Cell.Row.Cells["FreePieces"].Value = (int)e.Cell.Row.Cells["Pieces"].Value / ratio.Pieces * ratio.FreePieces;
                }
                else
                {
                    e.Cell.Row.Cells["FreePieces"].Value = 0;
                }
                // A 0:0 ratio counts as clearing the manual choice.
                if (ratio.Pieces == 0 && ratio.FreePieces == 0)
                {
                    origTOValue.RatioSelectedManually = false;
                }
                // Choosing a ratio removes any earlier sales-discount link.
                origTOValue.DistributorActionCode = null;
                origTOValue.TODiscount = null;
            }
        }
        
        private void cmbDistributorsEmail_BeforeDropDown(object sender, CancelEventArgs e)
        {
            // The list is rebuilt each time it opens, from the addresses already used on orders
            // for the selected distributor. Each address serves as both value and display text.
            cmbDistributorsEmail.Items.Clear();
            foreach (var usedEmailAddress in TOtemplateInstanceBO.ListAllDistributorsUsedEmailAddressesOnTO(SelectedDistributor))
            {
                cmbDistributorsEmail.Items.Add(usedEmailAddress, usedEmailAddress);
            }
        }

        private void trackGlobalDiscount_ValueChanged(object sender, EventArgs e)
        {
            // This flag is raised while AppliedDiscount is reset below, so any ValueChanged that
            // reaches here during the reset does nothing.
            if(_trackGlobalDiscount_Reseting)
            {
                return;
            }

            // The trackbar holds hundredths, so a value of 1250 means 12.5.
            numGlobalDiscountValue.Value = (decimal)trackGlobalDiscount.Value / 100 + "";
            TOinstance.Values.AppliedDiscount = (decimal)trackGlobalDiscount.Value / 100;
            // With this setting the global discount is copied to every enabled product and marked
            // ModifiedByValidator. AppliedDiscount then goes back to zero, so the discount lives
            // only on the products.
            if(MS.UseGlobalDiscountAsGlobalDiscountNonLegEditor)
            {
                foreach (var it in TOinstance.TOvaluesProducts.Where(x => x.TOitem.Enabled))
                {
                    it.Discount = TOinstance.Values.AppliedDiscount.Value;
                    it.ModifiedByValidator = true;
                }
                _trackGlobalDiscount_Reseting = true;
                TOinstance.Values.AppliedDiscount = default(decimal);
                _trackGlobalDiscount_Reseting = false;
                // Verify runs in the "ONTHEFLY" state and its outputs are thrown away. Only its
                // effect on the products matters here.
                TOinstance.StateShiftParameter = "ONTHEFLY";
                TOinstance.Verify(out _, out _);
                // Every product still flagged, whether set above or by Verify, has the flag
                // cleared. Its discounts are copied to the grid row with the same Id, and that
                // binding item is reset so the row redraws.
                foreach (var it in TOinstance.TOvaluesProducts.Where(x => x.ModifiedByValidator))
                {
                    it.ModifiedByValidator = false;
                    var row = ((ToValuesInGroups)bsTOvalueForGrid.DataSource).Products.FirstOrDefault(x => x.ToValue.Id == it.Id);
                    if(row != null)
                    {
                        row.FidelDiscount = it.DiscountNonLeg;
                        row.Discount = it.Discount.Value;
                        bsTOvalueForGrid.ResetItem(bsTOvalueForGrid.IndexOf(row));
                    }
                }
                grdMain.Invalidate();
            }
            // Summaries are refreshed in both modes.
            RefreshSummaries();
        }
       
        private void cmbPharmacist_BeforeDropDown(object sender, CancelEventArgs e)
        {
            // The pharmacists for the order's institution and the configured person type are
            // loaded each time the list opens. BeginUpdate/EndUpdate batch the repaint.
            cmbPharmacist.BeginUpdate();
            cmbPharmacist.Items.Clear();

            var personType = MS.PharmacistPersonTypeKey;
            var persons = TOtemplateInstanceBO.GetPharmacistForInstitution(TOinstance.Values.Institution.Id, personType);
            cmbPharmacist.DataSource = persons;

            cmbPharmacist.EndUpdate();
        }

        private void cmbSecondDistributor_ValueChanged(object sender, EventArgs e)
        {
            // Choosing nothing clears the second distributor, and either way the order is marked
            // dirty.
            TOinstance.Values.SecondDistributor = cmbSecondDistributor.SelectedItem != null ? (DistributorVO)cmbSecondDistributor.SelectedItem.DataValue : null;
            TOinstance.Values.SetDirty();
        }

        private void teSecondDistrCode_Validated(object sender, EventArgs e)
        {
            TOinstance.Values.InstitutionSecondDistributorCode = teSecondDistrCode.Text;

        }

        private void numGlobalDiscountValue_ValueChanged(object sender, EventArgs e)
        {
            // Works the other way from the trackbar handler. For example, 12.5 becomes 1250, which
            // fires trackGlobalDiscount_ValueChanged and writes 12.5 back.
            trackGlobalDiscount.Value = Convert.ToInt32((double)numGlobalDiscountValue.Value * 100);
        }

        private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            // Toolbar layout changes are saved as soon as they happen.
            saveToolbarPositions(tbmMain, e);
        }

        private void ultraSplitter1_Click(object sender, EventArgs e)
        {
            // Each click toggles the header. Collapsing stores the current height and sets it to
            // 0, and expanding restores the stored height with auto-size turned off.
            isCollapsed = !isCollapsed;

            if (!isCollapsed)
            {
                panTop.Height = originalHeight;

                panHeaderBody.AutoSize = false;
                panTop.AutoSize = false;
                splitTop.AutoSize = false;
            }
            else
            {
                panHeaderBody.AutoSize = true;
                panTop.AutoSize = true;
                splitTop.AutoSize = true;

                originalHeight = panTop.Height;
                panTop.Height = 0;
            }
        }

        private void cmbPromoPackage_ValueChanged(object sender, EventArgs e)
        {
            // Does nothing until the grid has a first row with child bands.
            if (grdMain.Rows.Count == 0 || grdMain.Rows[0].ChildBands.Count == 0)
            {
                return;
            }

            // During a refresh only the highlighting is redone. Otherwise the package id (null
            // when nothing is selected) is stored, the order marked dirty, and the data and stock
            // reloaded.
            if (!_isRefreshing)
            {
                TOinstance.Values.PromotionalPackageId = (int?)cmbPromoPackage.SelectedItem?.DataValue;
                TOinstance.Values.SetDirty();
                RefreshData(false);
                ReloadStockAsync();
            }

            HighlightPromoProducts();
        }

        private void HighlightPromoProducts()
        {
            // The package is looked up by UniqueId in the module setting. It is null when no id is
            // set or none matches, and then no row is coloured.
            RenraTro_PromoPackage selPackage = TOinstance.Values.PromotionalPackageId.HasValue ? AppSession.Instance.GetModuleSetting<RenraTro_CanvasModuleSetting>().Packages.FirstOrDefault(x => x.UniqueId == TOinstance.Values.PromotionalPackageId.Value) : null;

            if (grdMain.Rows.Count == 0 || grdMain.Rows[0].ChildBands.Count == 0)
            {
                return;
            }

            // Only product rows under the first root row's "Products" band are looked at.
            foreach (var gridRow in grdMain.Rows[0].ChildBands["Products"].Rows)
            {
                if (gridRow.Cells.Exists("ToValue"))
                {
                    TOValueVO toVal = gridRow.Cells["ToValue"].Value as TOValueVO;
                    if (toVal != null)
                    {
                        HighlightPromoProductRow(gridRow, selPackage, toVal);
                    }
                }
            }
        }

        /// <summary>
        /// Promoted products turn salmon, which wins over free products turning pale green. Other
        /// rows go back to transparent only if they carry one of those two colours, so other
        /// colours are kept.
        /// </summary>
        private void HighlightPromoProductRow(UltraGridRow row, RenraTro_PromoPackage pack, TOValueVO toVal)
        {
            if (pack != null && pack.PromotedProducts.Any(x => x.Key == toVal.Product.Id))
            {
                row.Appearance.BackColor = Color.Salmon;
            }
            else if (pack != null && pack.FreeProducts.ContainsKey(toVal.Product.Id))
            {
                row.Appearance.BackColor = Color.PaleGreen;
            }
            else
            {
                if (row.Appearance.BackColor == Color.PaleGreen || row.Appearance.BackColor == Color.Salmon)
                {
                    row.Appearance.BackColor = Color.Transparent;
                }
            }
        }
    }
}
