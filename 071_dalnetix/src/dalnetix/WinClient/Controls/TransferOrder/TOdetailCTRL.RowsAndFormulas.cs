/*
 * Sets up the rows of the transfer-order detail grid and applies per-configuration column layouts
 * and formulas. It also writes header edits back to the order. grdMain_InitializeRow styles each
 * row, sets which cells can be edited, fills its drop-down lists and evaluates the formulas the
 * grid engine does not own. ApplyMotivationConfiguration and ShowHideGridColumns set column
 * visibility, order, editability and formulas from the module settings held in MS.
 * setDelayedFormulas and translateFormula evaluate configured formulas on demand, substituting a
 * row's cell values into the formula text and passing the result to calcManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrder.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        private void grdMain_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Rows without a ToValue cell holding a TOValueVO are left untouched; every later step
            // depends on that value.
            if (!e.Row.Cells.Exists("ToValue") || !(e.Row.Cells["ToValue"].Value is TOValueVO)) return;
            var toValue = e.Row.Cells["ToValue"].Value as TOValueVO;

            //FormulaCalculation
            foreach (var cell in e.Row.Cells)
            {
                //Not native column && with formula
                if (!cell.Column.IsBound &&
                    MS.ColumnsVisibleForFSMType.Any(
                        p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey &&
                             p.Value.ColumnName == cell.Column.Key) &&
                    cell.Column.Formula == "")
                {
                    // Only unbound columns that are configured for the template's FSM type and
                    // have no grid formula get a value here, computed once per row through
                    // translateFormula. Error, null or DBNull results leave the cell as it is.
                    var val = calcManager.Calculate(translateFormula(
                        MS.ColumnsVisibleForFSMType.FirstOrDefault(p =>
                            p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey &&
                            p.Value.ColumnName == cell.Column.Key).Value.Formula, e.Row));
                    if(!val.IsError && !val.IsNull && !val.IsDBNull)
                        cell.Value = val.Value;
                }
            }

            //Disabled TOitem
            if (!toValue.TOitem.Enabled)
            {
                // A disabled item makes the whole row read-only and marks it in the Flag column.
                e.Row.Activation = Activation.NoEdit;
                e.Row.Cells["Flag"].Value = LocalizeKey("TO_Disabled", "Disabled");
            }

            //Disabled product per wholesaler
            if (TOinstance.Values.Distributor != null && MS_DisableProductByWholesalerModuleSetting != null &&
                MS_DisableProductByWholesalerModuleSetting.DisabledProducts.Any(x =>
                    x.DistributorId == TOinstance.Values.Distributor.Id &&
                    x.ProductId == toValue.TOitem.Product.Id
                    && (x.ValidFrom == default(DateTime) || x.ValidFrom <= TOinstance.Values.Date.Date)
                    && (x.ValidTo == default(DateTime) || x.ValidTo >= TOinstance.Values.Date.Date)) && !toValue.TOitem.ForcedEnabled)
            {
                // A product is blocked when a DisabledProducts entry matches the order's
                // distributor and the product, and the order date falls in its range. A
                // default(DateTime) ValidFrom or ValidTo counts as an open bound. ForcedEnabled on
                // the item overrides the block.
                e.Row.Activation = Activation.NoEdit;
                e.Row.Cells["Flag"].Value = LocalizeKey("TO_Disabled", "Disabled");
                if (MS_DisableProductByWholesalerModuleSetting.ClearPiecesWhenBlockedInStates != null &&
                    MS_DisableProductByWholesalerModuleSetting.ClearPiecesWhenBlockedInStates.Any(x =>
                        x.Equals(TOinstance.Values.State.Id)) && toValue.Value > 0)
                {
                    // Pieces are reset only when the order's current state id is listed in
                    // ClearPiecesWhenBlockedInStates and some pieces were entered.
                    toValue.Value = 0;
                }
            }

            //Invisible TOitem
            if (!toValue.TOitem.Visible && toValue.Value == 0 && toValue.FreePieces == 0)
                e.Row.Hidden = true;

            //Alternate row color
            if (e.Row.Index % 2 == 0)
            {
                // Even-indexed rows get the colour configured for the FSM type, resolved by name
                // through Color.FromName. The brand and highlight steps below run later and can
                // override it.
                var rowColor = MS.RowColorForFSMType.FirstOrDefault(p =>
                    p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey).Value;
                if (!string.IsNullOrEmpty(rowColor))
                    e.Row.Appearance.BackColor = Color.FromName(rowColor);
            }

            //Not active product
            if (toValue.Product?.B2BActive == false)
            {
                // Runs after the disabled checks, so "Inactive" replaces an earlier "Disabled"
                // flag. A null product skips this because the null-conditional gives null, not
                // false.
                e.Row.Activation = Activation.NoEdit;
                e.Row.Cells["Flag"].Value = LocalizeKey("TO_NotActive", "Inactive");
            }

            //Top products
            if (!(bool)e.Row.Cells["IsProposed"].Value && !(bool)e.Row.Cells["IsProductMix"].Value)
            {
                // Brand colouring and highlighting apply only to rows that are neither proposed
                // nor product-mix. The brand colour replaces the alternate-row colour.
                var rowColor =
                    MS.RowColorForBrandType.FirstOrDefault(
                        p => p.Key == toValue.TOitem.Product.Brand.Type.TypeKey).Value;
                if (!string.IsNullOrEmpty(rowColor))
                    e.Row.Appearance.BackColor = Color.FromName(rowColor);

                // Top-product and new-product highlighting exclude each other: new products are
                // only checked when top highlighting is off.
                if (MS.HighlightTopProducts)
                {
                    if (toValue.TOitem.TopProductSold > 0)
                    {
                        e.Row.Appearance.BackColor = highlightedTopProductColor;
                        e.Row.Cells["Flag"].Value = LocalizeKey("TO_TopProduct", "Top");
                    }
                }
                else
                {
                    if (MS.HighlightNewProducts)
                    {
                        // The cutoff is today's midnight minus the configured age. With 30 days,
                        // any product created on or after the date 30 days back is highlighted. A
                        // null product or date makes the comparison false.
                        if (toValue.Product?.CreatedDate >=
                            DateTime.Now.Date.Subtract(new TimeSpan(MS.HighlightNewProductsAgeInDays, 0, 0, 0)))
                        {
                            e.Row.Appearance.BackColor = highlightedNewProductColor;
                            e.Row.Cells["Flag"].Value = LocalizeKey("TO_NewProduct", "New");
                        }
                    }
                }
            }

            //Disable/Enable Fidelity discount2 editing
            if (toValue.TOitem.FixMaxDiscount2)
                e.Row.Cells["FidelDiscount"].Activation = Activation.Disabled;

            //Disable/Enable Free Pieces editing
            if (!string.IsNullOrEmpty(MS.DisableFreePiecesForProductType) &&
                toValue.Product?.Type.TypeKey == MS.DisableFreePiecesForProductType)
                e.Row.Cells["FreePieces"].Activation = Activation.Disabled;

            //Disable/Enable Fidelity discount editing
            if (!string.IsNullOrEmpty(MS.DisableFidelityDiscountForProductType) &&
                toValue.Product?.Type.TypeKey == MS.DisableFidelityDiscountForProductType)
            {
                // The discount stays editable only when the user holds the fix-disabled-discount
                // action and the profile value matches the configured one. Failing either check
                // disables the cell.
                if (!AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.WinClient,
                        SectionType.TransferOrderDetailsView, ActionType.Commercialists_FixDisabledFidelityDiscount)
                    || _profileValueForEnablingDisabledDiscount2 !=
                    MS.EditDisabledFidelityDiscountForProductType_ProfileValue)
                    e.Row.Cells["FidelDiscount"].Activation = Activation.Disabled;
            }


            //Product ratios
            var ratioValues = new ValueList();

            // Ratios and product discounts share one value list in the SelectedRatio cell.
            var ratios = TOitemBO.GetRatios(toValue.TOitem);
            if (ratios != null && ratios.Count > 0)
            {
                // A blank ratio with zero pieces is put first so the user can choose no ratio.
                ratioValues.ValueListItems.Add(new Ratio(){FreePieces = 0,Pieces = 0}, "");
                ratioValues.ValueListItems.AddRange(ratios.Select(ratio => new ValueListItem(ratio, ratio.ToString()))
                    .ToArray());
                // The list is assigned per cell, so each row has its own choices.
                e.Row.Cells["SelectedRatio"].ValueList = ratioValues;
                ratioValues.DisplayStyle = ValueListDisplayStyle.DisplayText;
                ratioValues.ReSyncContents();

                // When a ratio list exists, Pieces and FreePieces are locked unless the setting
                // allows editing them alongside ratios.
                if (!MS.EnablePiecesAndFreePiecesEvenWhenRatiosSet)
                {
                    e.Row.Cells["Pieces"].Activation = Activation.Disabled;
                    e.Row.Cells["FreePieces"].Activation = Activation.Disabled;
                }

                // Style is set on the column, so it affects every row in the band, not only this
                // one.
                e.Row.Cells["SelectedRatio"].Column.Style = ColumnStyle.DropDownValidate;
                e.Row.Cells["SelectedRatio"].Appearance.BackColor = Color.Wheat;
            }

            //Product discount
            var productDiscounts = toValue.TOitem.Discounts;
            if (productDiscounts != null && productDiscounts.Count > 0)
            {
                // The blank entry is added only when no ratios were added above. Otherwise the
                // discounts are appended after the ratios.
                if (ratioValues != null && ratioValues.ValueListItems.Count == 0)
                {
                    ratioValues.ValueListItems.Add(new Ratio() { FreePieces = 0, Pieces = 0 }, "");
                }
                ratioValues.ValueListItems.AddRange(productDiscounts
                    .Select(ratio => new ValueListItem(ratio, ratio.ToString())).ToArray());
                e.Row.Cells["SelectedRatio"].ValueList = ratioValues;
                ratioValues.DisplayStyle = ValueListDisplayStyle.DisplayText;
                ratioValues.ReSyncContents();

                if (!MS.EnablePiecesAndFreePiecesEvenWhenRatiosSet)
                {
                    e.Row.Cells["Pieces"].Activation = Activation.Disabled;
                    e.Row.Cells["FreePieces"].Activation = Activation.Disabled;
                }

                e.Row.Cells["SelectedRatio"].Column.Style = ColumnStyle.DropDownValidate;
                e.Row.Cells["SelectedRatio"].Appearance.BackColor = Color.Wheat;
            }

            //Set empty ratio
            if (e.Row.Cells["SelectedRatio"].ValueList == null || e.Row.Cells["SelectedRatio"].ValueList.ItemCount == 0)
            {
                // With nothing to choose, the ratio cell is disabled.
                e.Row.Cells["SelectedRatio"].Activation = Activation.Disabled;
            }

            //Last price
            if (MS.LoadLastNProductPricesOnDetail)
            {
                // Takes the newest average prices by ValidFrom, up to LastNProductPricesOnDetail
                // entries, and shows them formatted with two decimals. With a setting of 3, the
                // three most recent prices are offered.
                var lastPrices = new ValueList();
                lastPrices.ValueListItems.AddRange(
                    ProductPriceSL.Instance
                        .GetPricesForProductAndType(toValue.TOitem.Product,
                            ProductPriceTypeVO.Types.AveragePrice)
                        .OrderByDescending(p => p.ValidFrom)
                        .Take(MS.LastNProductPricesOnDetail)
                        .Select(p => new ValueListItem(p.Price, p.Price.ToString("N2"))).ToArray());
                e.Row.Cells["HistoricalPrices"].ValueList = lastPrices;
                lastPrices.DisplayStyle = ValueListDisplayStyle.DisplayText;
                lastPrices.ReSyncContents();
            }

            //Delivery on hold note
            e.Row.Cells["DeliveryStateName"].ToolTipText = toValue.DeliveriesLog;

            // A pieces-per-package value of zero is shown as empty.
            if (e.Row.Cells["PiecesPerPkg"].Value?.ToString() == "0")
                e.Row.Cells["PiecesPerPkg"].Value = "";
        }

        /// <summary>
        /// Applies settings keyed by the order's motivation type key. Keys absent from a settings
        /// dictionary leave the related controls as they are.
        /// </summary>
        private void ApplyMotivationConfiguration()
        {
            if (SelectedMotivation == null) return;

            //Show/Hide parent based on motivation
            if (MS.ShowParentForMotivationType.ContainsKey(TOinstance.Values.MotivationType.TypeKey))
            {
                // The same flag drives both visibility and enabled state of the parent label and
                // combo.
                lblParentTO.Visible = MS.ShowParentForMotivationType[TOinstance.Values.MotivationType.TypeKey];
                lblParentTO.Enabled = MS.ShowParentForMotivationType[TOinstance.Values.MotivationType.TypeKey];
                cmbParentTO.Visible = MS.ShowParentForMotivationType[TOinstance.Values.MotivationType.TypeKey];
                cmbParentTO.Enabled = MS.ShowParentForMotivationType[TOinstance.Values.MotivationType.TypeKey];
            }

            //Enable/Disable fidelity discount editing based on motivation
            if (MS.FidelityDiscountEditableForMotivationType.ContainsKey(TOinstance.Values.MotivationType.TypeKey) &&
                grdMain.DisplayLayout.Bands != null && grdMain.DisplayLayout.Bands.Exists("Products") &&
                grdMain.DisplayLayout.Bands["Products"].Columns.Exists("FidelDiscount"))
            {
                // Sets activation and colour on the Products band's column, so all rows change
                // together. Editable cells get a light yellow background and locked ones a
                // transparent background.
                grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellActivation =
                    MS.FidelityDiscountEditableForMotivationType[TOinstance.Values.MotivationType.TypeKey]
                        ? Activation.AllowEdit
                        : Activation.Disabled;
                grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellAppearance.BackColor =
                    MS.FidelityDiscountEditableForMotivationType[TOinstance.Values.MotivationType.TypeKey]
                        ? Color.FromArgb(255, 255, 192)
                        : Color.Transparent;
            }
            
            // The check and the columns used below both match on the motivation type key.
            if (MS.ColumnsVisibleForMotivationType.Any(p => p.Key == TOinstance.Values.MotivationType.TypeKey))
                ShowHideGridColumns(MS.ColumnsVisibleForMotivationType
                    .Where(p => p.Key == TOinstance.Values.MotivationType.TypeKey)
                    .Select(p => p.Value).ToList());

            // The parent combo takes the same style set as the motivation combo.
            cmbParentTO.StyleSetName = cmbMotivation.StyleSetName;

            //If motivation doesn't have parent need to clear selected parent
            if (MS.ShowParentForMotivationType.ContainsKey(TOinstance.Values.MotivationType.TypeKey) && !MS.ShowParentForMotivationType[TOinstance.Values.MotivationType.TypeKey])
                TOinstance.Values.ParentInstance = null;
        }

        /// <summary>
        /// First hides every column in every band and moves it to a position from 100 upward. The
        /// listed columns, placed from 0, then come before all hidden ones. Each setting is applied
        /// to every band that has a column of that name.
        /// </summary>
        private void ShowHideGridColumns(List<TODetailColumnSetting> pVisibleColumnList)
        {
            int startColumnIndex = 100;
            // BeginUpdate suspends grid redraw until the matching EndUpdate at the end.
            grdMain.BeginUpdate();

            foreach (UltraGridBand band in grdMain.DisplayLayout.Bands)
            foreach (UltraGridColumn column in band.Columns)
            {
                column.Hidden = true;
                column.Header.VisiblePosition = startColumnIndex++;
            }

            // Role definitions are compared as strings against each setting's RequiredRole.
            List<string> RoleDefinitionList = AppSession.Instance.DataOwnerUser.Roles
                .Select(x => x.Definition.ToString()).ToList();

            // This counter only advances for columns without an explicit Sorder. For example,
            // settings with Sorder null, 5, null get positions 0, 5 and 1.
            startColumnIndex = 0;

            foreach (TODetailColumnSetting columnSetting in pVisibleColumnList)
            {
                foreach (UltraGridBand band in grdMain.DisplayLayout.Bands)
                {
                    if (band.Columns.Exists(columnSetting.ColumnName))
                    {
                        band.Columns[columnSetting.ColumnName].Hidden = false;
                        // int.MinValue is treated like a missing Sorder.
                        if( columnSetting.Sorder != null && columnSetting.Sorder != int.MinValue)
                            band.Columns[columnSetting.ColumnName].Header.VisiblePosition = (int) columnSetting.Sorder;
                        else
                            band.Columns[columnSetting.ColumnName].Header.VisiblePosition = startColumnIndex++;
                        if (columnSetting.Editable != null) { 
                            band.Columns[columnSetting.ColumnName].CellActivation =
                                (bool) columnSetting.Editable ? Activation.AllowEdit : Activation.Disabled;
                            
                            // An editable column loses its grid formula so user input is not
                            // recalculated over. The formula step below can still set one from the
                            // setting.
                            if ((bool) columnSetting.Editable)
                                band.Columns[columnSetting.ColumnName].Formula = "";

                        }
                        if (columnSetting.TabStop != null)
                            band.Columns[columnSetting.ColumnName].TabStop = (bool)columnSetting.TabStop;
                        if (columnSetting.BackColor != Color.Transparent)
                            band.Columns[columnSetting.ColumnName].CellAppearance.BackColor = columnSetting.BackColor;
                        //ne racuna sracunate system kolone
                        if (columnSetting.Formula != "-1" && !columnSetting.UseDelayFormulas)
                            band.Columns[columnSetting.ColumnName].Formula = columnSetting.Formula;
                        // Runs after the column is unhidden, so a missing role or Visible set to
                        // false hides it again.
                        if ((!string.IsNullOrEmpty(columnSetting.RequiredRole) &&
                             !RoleDefinitionList.Contains(columnSetting.RequiredRole)) || !columnSetting.Visible)
                            band.Columns[columnSetting.ColumnName].Hidden = true;
                        if (!string.IsNullOrEmpty(columnSetting.ColumnLabel))
                            band.Columns[columnSetting.ColumnName].Header.Caption = columnSetting.ColumnLabel;
                        // The setting is kept in Tag so other code can read the column's
                        // configuration.
                        band.Columns[columnSetting.ColumnName].Tag = columnSetting;
                    }
                }
            }

            grdMain.EndUpdate();
        }


        /// <summary>
        /// A cleared editor leaves the previous DateOfShipping in place.
        /// </summary>
        private void dteShipping_Validated(object sender, EventArgs e)
        {
            if (dteShipping.Value != null)
                TOinstance.Values.DateOfShipping = (DateTime) dteShipping.Value;
        }

        private void cmbBillToAddress_ValueChanged(Object sender, EventArgs e)
        {
            if (cmbBillToAddress.SelectedItem != null)
            {
                // A DataValue that is not an InstitutionVO stores null. PopulateBillToInstitution
                // is still called afterwards.
                TOinstance.Values.BillToInstitution = cmbBillToAddress.SelectedItem.DataValue as InstitutionVO;
                TOinstance.PopulateBillToInstitution();
            }
        }

        private void cmbPriority_ValueChanged(object sender, EventArgs e)
        {
            // The priority is stored before the shipping-date editability check runs.
            TOinstance.Values.Priority = SelectedPriority;
            ValidateShippingDateEditabilityBasedOnPriority();
        }

        private void teExternalID_Validated(Object sender, EventArgs e)
        {
            TOinstance.Values.ExternalID = teExternalID.Text;
        }

        private void cmbBillToAddress_BeforeDropDown(Object sender, CancelEventArgs e)
        {
            // Addresses are loaded just before the list opens.
            preloadBillToAddress();
        }


        /// <summary>
        /// Recalculates the delayed formulas of the current FSM type that reference the changed
        /// column. A column is picked when its formula contains "[Key]"; for example, a Pieces
        /// change picks "[Pieces]*[PiecesPerPkg]".
        /// </summary>
        private void setDelayedFormulas(UltraGridCell changedCell)
        {
            //ako u foreach loopu menjam vrednost postoji mogucnost da ohvatim cell koji nije trenutni
            //recimo u kodu ispod u loopu se menja cell TotalKg i ovaj event onda kod prvog reda gde vrednost 
            //cell-a promeni SKU i SKU Name se onda ohvatim event za TotalKg cell
            if (_delayedFormulasRecalculationInProgress)
            {
                // Nested calls caused by writing cells in the loop below return at once.
                return;
            }

            // Cleared before the loop, so only a request recorded during this run triggers the
            // recursion after it.
            _forcedFormulasRecalculationForCell = null;

            _delayedFormulasRecalculationInProgress = true;

            foreach (var column in MS.ColumnsVisibleForFSMType.Where(p =>
                p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey &&
                p.Value.UseDelayFormulas &&
                p.Value.Formula.Contains("[" + changedCell.Column.Key + "]")).Select(p => p.Value))
            {
                // Each value is written to the row only when evaluation gives no error, null or
                // DBNull.
                var val = calcManager.Calculate(translateFormula(column.Formula, changedCell.Row));

                if(!val.IsError && !val.IsNull && !val.IsDBNull)
                    changedCell.Row.Cells[column.ColumnName].Value = val.Value;
            }
            // for the changedCell it must calculate at the end
            _delayedFormulasRecalculationInProgress = false;
            // If the field was set while the loop ran, the method runs again for that cell after
            // the guard is released.
            if (_forcedFormulasRecalculationForCell != null)
            {
                setDelayedFormulas(_forcedFormulasRecalculationForCell);
            }
           
        }
        /// <summary>
        /// Replaces each "[Key]" in the formula text with that cell's value, with commas changed to
        /// dots. A null value becomes "0". For example, "[Pieces]*[Price]" with 3 and "1,5" becomes
        /// "3*1.5". Unmatched references stay in the text, and callers discard the error result.
        /// </summary>
        private string translateFormula(string InputFormula, UltraGridRow row)
        {
            foreach (var CellX in row.Cells)
            {
                if (InputFormula.Contains("[" + CellX.Column.Key + "]"))
                {
                    InputFormula = InputFormula.Replace("[" + CellX.Column.Key + "]",
                        CellX.Value != null ? CellX.Value.ToString().Replace(',', '.') : "0");
                }

                // Stops scanning cells once no bracket is left to replace.
                if (!InputFormula.Contains("[")) return InputFormula;
            }

            return InputFormula;
        }


    }
}
