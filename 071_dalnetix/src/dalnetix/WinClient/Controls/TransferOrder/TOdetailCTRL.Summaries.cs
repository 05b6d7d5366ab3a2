/*
 * Fills the transfer-order header's summary strip and checks edits typed into the main grid.
 * Summary values come either from settings for the TO's FSM type, read from a TOinstance property
 * by reflection or computed by the calc manager, or from fixed per-type label layouts. After the
 * labels are set, the strip's height and the header body's height are recomputed, and a
 * profitability band may override the background color. BeforeCellUpdate rejects out-of-range
 * values and can run full TO verification on each edit. Its revert and confirm helpers set
 * _canGoToNextCell, which BeforeCellDeactivate reads to decide whether focus may leave a Pieces
 * cell.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Core.Values;
using Dalnetix.TOrder.Service.Contract;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinSchedule;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using dalnetix.Core.Objects;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Shared;

using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base;
using TelsaVio.Core.Values;
using System.Xml.Linq;
using System.Data.Common;
using TelsaVio.Client.Win.Base.Controls;
using ApplicationException=System.ApplicationException;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using System.Windows.Forms;
using Welvolor.Dalnetix.Common;
using System.Reflection;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// Represents TO detail user control.
    /// </summary>
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        private void RefreshSummariesInternal()
        {
            // Guard against re-entry: while a refresh is in progress, nested calls return at once
            // without redrawing.
            if (_refreshSummariesIsRunning) return;
            _refreshSummariesIsRunning = true;

            // Paired with ResumeDrawing at the end, so the many label changes below are painted
            // together.
            tlpSummaries.SuspendDrawing();

            // The header color is looked up by the template's FSM type key. An empty result, or an
            // exception from the name lookup, falls back to DarkOrchid.
            string colorByFSMType = MS.HeaderColorForFSMType.FirstOrDefault(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey).Value;
            if (String.IsNullOrEmpty(colorByFSMType))
            {
                panHeader.BackColor = Color.DarkOrchid;
            }
            else
            {
                try
                {
                    panHeader.BackColor = Color.FromName(colorByFSMType);
                }
                catch
                {
                    panHeader.BackColor = Color.DarkOrchid;
                }
            }
            // The summary strip starts with the header color; RefreshProfitabilityColor, called
            // later in the loop, may replace it with a profitability color.
            tlpSummaries.BackColor = panHeader.BackColor;

            // Every label is cleared first, because setTlpSummariesHeight counts only non-empty
            // labels when it sizes the rows.
            lblSum1.Text = "";
            lblSum2.Text = "";
            lblSum3.Text = "";
            lblSum4.Text = "";
            lblSum5.Text = "";
            lblSum6.Text = "";
            lblSum7.Text = "";
            lblSum8.Text = "";
            lblSum9.Text = "";
            lblSum11.Text = "";
            lblSum12.Text = "";
            lblSum13.Text = "";
            lblSum14.Text = "";
            lblSum15.Text = "";
            lblSum16.Text = "";

            // Settings apply when their FSM type key matches the template's key or is empty; an
            // empty key applies to all types. With no matching settings, the fixed layouts in the
            // switch below are used.
            var summaries = MS.SummariesVisibleListByFSMType.Where(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey || String.IsNullOrEmpty(p.FSMTypeKey)).ToList();
            if (summaries.Any())
            {
                foreach (TODetailSummarySetting set in summaries)
                {
                    try {
                        // The label is found by name among the direct children of tlpSummaries
                        // only, not in nested controls.
                        var objs = tlpSummaries.Controls.Find(set.Label, false);
                        // A visible setting needs an UltraLabel target; without one it is skipped
                        // silently. Hidden settings still go on to compute and possibly write
                        // their value.
                        if (!set.Hidden && (objs == null || objs.Length == 0 || !objs[0].GetType().Equals(typeof(UltraLabel))))
                        {
                            continue;
                        }

                        decimal value = 0m;

                        // With no grid formula, the value is read from the named TOinstance
                        // property. The unboxing cast works only if that property returns a
                        // decimal; any other type throws and is reported by the catch below.
                        if (String.IsNullOrEmpty(set.GridFormula))
                        {                        
                            System.Reflection.PropertyInfo prop = TOinstance.GetType().GetProperty(set.Property);
                            if (prop == null) continue;
                            value = (decimal)prop.GetValue(TOinstance, null);
                        }
                        else
                        {
                            // Otherwise the formula is evaluated by the calc manager against the
                            // grid, and the result is converted to decimal.
                            value = this.calcManager.Calculate(set.GridFormula).ToDecimal();
                        }

                        // The computed value is written back to the same-named property only while
                        // the TO's values are dirty, so an unmodified TO is not written to.
                        if(set.WriteToProperty) {
                            PropertyInfo field = TOinstance.GetType().GetProperty(set.Property);
                            if (field != null)
                            {
                                if (TOinstance.Values.IsDirty)
                                {
                                    field.SetValue(TOinstance, value, null);
                                }
                            }
                        }

                        // If the setting's Text contains a brace, it is used as the full format
                        // string. Otherwise "{0:N2}" is appended; for example, Text "Total: " with
                        // value 1234.5 gives "Total: 1,234.50" in an en-US culture.
                        if (!set.Hidden)
                        {
                            ((UltraLabel) objs[0]).Text = String.Format(set.Text + (set.Text.Contains("{") ? "" : "{0:N2}"), value);
                            ((UltraLabel) objs[0]).Visible = true;
                        }

                        // This runs after the label text is set, so the profitability logic can
                        // replace the number that was just written.
                        if (set.DefinesColor)
                        {
                            RefreshProfitabilityColor((UltraLabel)objs[0], set);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in one setting is shown as an error and the loop moves on to
                        // the next setting, so a single bad entry does not stop the others.
                        AppSession.showErrorMessage(new BaseException(this, "Invalid TO Module settings XML - Summaries", ex, AppSession.Instance.DataOwnerUser.Values.LoginName));
                    }
                }
            }
            else
            {                
                // Fixed layouts keyed by FSM type, with localized texts and Spanish defaults.
                // Return orders fill three labels; direct, transfer and annex orders fill six.
                switch (TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey)
                {
                    case "TO_FSMTYPE_DEVOLUC":
                        lblSum1.Text = string.Format(LocalizeKey("TOSum_Brutto_compens", "VALOR DE LA COMPENSACIÓN = {0:N2}"), this.TOinstance.Summary_ToPharmacyValue);
                        lblSum2.Text = string.Format(LocalizeKey("TOSum_Compensation", "VALOR A COMPENSAR = {0:N2}"), this.TOinstance.Summary_FromPharmacyValue);
                        lblSum3.Text = string.Format(LocalizeKey("TOSum_Diference", "DIFERENCIA = {0:N2}"), this.TOinstance.Summary_PharmacyToMinusFromValue);
                        break;

                    case "TO_FSMTYPE_DIRECTO":
                    case "TO_FSMTYPE_TRANSF":
                    case "TO_FSMTYPE_ANEXO":
                        lblSum1.Text = string.Format(LocalizeKey("TOSum_Pieces", "UNIDADES TOTALES = {0:N2}"), this.TOinstance.Summary_TotalPieces);
                        lblSum2.Text = string.Format(LocalizeKey("TOSum_Brutto", "VALOR BRUTO = {0:N2}"), this.TOinstance.Summary_ToPharmacyValue);
                        lblSum3.Text = string.Format(LocalizeKey("TOSum_Factural", "VALOR DE LA FACTURA = {0:N2}"), this.TOinstance.Summary_FacturalSum);
                        lblSum4.Text = string.Format(LocalizeKey("TOSum_AverageDisc", "% TOTAL FIDELIZACION = {0:N2}"), this.TOinstance.Summary_AverageDiscount);
                        lblSum5.Text = string.Format(LocalizeKey("TOSum_TotalDiscount", "IMPORTE FIDELIZACION € = {0:N2}"), this.TOinstance.Summary_TotalDiscount);
                        lblSum6.Text = string.Format(LocalizeKey("TOSum_TotalNetProfit", "VALOR REAL NETO = {0:N2}"), this.TOinstance.Summary_TotalNetProfit);                        
                        break;

                    default:
                        // Any other type shows pieces, brutto and presents values. Pieces and
                        // presents can each be hidden by module settings, while brutto is always
                        // shown.
                        if (!MS.Summary_Hide_TotalPieces)
                        {
                            lblSum1.Text = string.Format(LocalizeKey("TOSum_Pieces", "Number of pieces = {0:N2}"), this.TOinstance.Summary_TotalPieces);
                            lblSum1.Visible = true;
                        }
                        else
                        {
                            lblSum1.Visible = false;
                        }

                        lblSum2.Text = string.Format(LocalizeKey("TOSum_Brutto", "Brutto value = {0:N2}"), this.TOinstance.Summary_ToPharmacyValue);
                        lblSum2.Visible = true;

                        if (!MS.Summary_Hide_PresentsValue)
                        {
                            lblSum3.Text = string.Format(LocalizeKey("TOSum_BruttoPresents", "Presents value = {0:N2}"), this.TOinstance.Summary_PresentsValue);
                            lblSum3.Visible = true;
                        }
                        else
                        {
                            lblSum3.Visible = false;
                        }
                        break;
                }
            }

            tlpSummaries.Visible = true;

            // Must follow the label updates, because the height is derived from which labels now
            // hold text.
            setTlpSummariesHeight();

            // From here on the calc manager recalculates asynchronously; the flag is cleared last
            // so a call made during this refresh is still ignored.
            calcManager.CalcFrequency = CalcFrequency.Asynchronous;
            tlpSummaries.ResumeDrawing();
            _refreshSummariesIsRunning = false;
        }

        private void setTlpSummariesHeight()
        {
            // Each non-empty label row adds height: 22 px for the first row and 16 px for each
            // further row. For example, the six labels of a direct order give 22 + 16 = 38 px,
            // plus 75 px if the last-TOs grid is visible.
            int newHeight = 0;
            if (lblSum1.Text != "" || lblSum2.Text != "" || lblSum3.Text != "" || lblSum10.Text != "") newHeight += 22;
            if (lblSum4.Text != "" || lblSum5.Text != "" || lblSum6.Text != "" || lblSum11.Text != "") newHeight += 16;
            if (lblSum7.Text != "" || lblSum8.Text != "" || lblSum9.Text != "" || lblSum12.Text != "") newHeight += 16;
            if (lblSum13.Text != "" || lblSum14.Text != "" || lblSum15.Text != "" || lblSum16.Text != "") newHeight += 16;

            // last N TOs
            newHeight += grdLastNTOs.Visible ? 75 : 0;

            tlpSummaries.Height = newHeight;

            if (!isCollapsed)
            {
                int ctrlsCount = 0;
                // Editors hidden for this FSM type are not counted, and the count is raised to at
                // least 14.
                ctrlsCount = tlpEditors.Controls.Count - MS.HiddenControlsByFSMType.Count(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey);
                //if our Values are in separated group boxes number of controls is less than 14
                ctrlsCount = ctrlsCount > 14 ? ctrlsCount : 14;
                // Editors sit two per row at 25 px each, with extra space added by the +2 or +3
                // before the integer division: 14 editors give (14+2)/2*25 = 200, and 15 give
                // (15+3)/2*25 = 225. The larger of this and the institution view's height + 24 is
                // taken, the summaries and header heights are added, and the total is capped at
                // 450.
                panHeaderBody.Height = Math.Min(450, Math.Max((ctrlsCount + (ctrlsCount % 2 == 0 ? 2 : 3)) / 2 * 25, this.institutionViewCTRL1.RequiredHeight + 24) + newHeight + panHeader.Height);
            }
        }

        private void RefreshProfitabilityColor(UltraLabel lbl, TODetailSummarySetting set)
        {
            // Without a profitability value the strip keeps the header color and the label keeps
            // its number.
            if (!TOinstance.Profitability.HasValue) return;

            // The first band that matches the FSM type (or has an empty type key) is chosen.
            // Profitability, rounded to 3 decimals away from zero, must lie inclusively in
            // LevelFrom..LevelTo, and the TO's date must lie in ValidFrom..ValidTo. For example,
            // 0.1235 rounds to 0.124 before the comparison.
            TODetailProfitabilityColorSetting colorSetting = MS.ProfitabilityColorsByFSMType.FirstOrDefault(p =>
                (p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey || String.IsNullOrEmpty(p.FSMTypeKey)) &&
                p.LevelFrom <= Decimal.Round(TOinstance.Profitability.Value,3,MidpointRounding.AwayFromZero) &&
                p.LevelTo >= Decimal.Round(TOinstance.Profitability.Value,3,MidpointRounding.AwayFromZero) &&
                p.ValidFrom <= TOinstance.Values.Date.Date &&
                p.ValidTo >= TOinstance.Values.Date.Date
            );

            if (colorSetting != null)
            {
                // Overrides the header-derived background set in RefreshSummariesInternal.
                tlpSummaries.BackColor = colorSetting.ProfitabilityColor;
                
                if(MS.ProfitabilityHideNumberInSearch && lbl != null)
                {                    
                    // Replaces the formatted number with the setting's text followed by the band's
                    // text.
                    lbl.Text = set.Text + colorSetting.Text;
                }
            }
        }

        private void cmbWarehouse_ValueChanged(object sender, EventArgs e)
        {
            if (cmbWarehouse.SelectedItem != null)
            {
                // The warehouse is stored and the TO is marked dirty even during a reset; only the
                // data refresh and grid enabling are skipped while _isResetting is set.
                this.TOinstance.Values.Warehouse = (cmbWarehouse.SelectedItem.DataValue as WarehouseVO);
                TOinstance.Values.SetDirty();
                if (_isResetting) return;
                RefreshData(false);
                EnableGrid();
            }
            else
            {
                // Clearing the selection removes the warehouse but triggers no data refresh.
                this.TOinstance.Values.Warehouse = null;
                TOinstance.Values.SetDirty();
            }
        }

        private void chkUseWarehouse_CheckedChanged(object sender, EventArgs e)
        {
            // The combo is usable only while the checkbox is checked; data is refreshed in both
            // states because the Presents piece check depends on this checkbox.
            cmbWarehouse.Enabled = chkUseWarehouse.Checked;
            RefreshData(false);
            EnableGrid();
        }

        private void dteDate_ValueChanged(object sender, EventArgs e)
        {
            // Only a flag is raised, and only when the picked date differs from the TO's stored
            // date; the date itself is not written to TOinstance here.
            if (TOinstance != null && dteDate.DateTime != TOinstance.Values.Date)
            {
                _dateChanged = true;
            }
        }

        private void grdMain_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            TODetailColumnSetting settings = e.Cell.Column.Tag as TODetailColumnSetting;
            // Set whenever an edit is rejected, so the on-the-fly verification at the end is
            // skipped for values already refused.
            bool valuesChanged = false;


            // Presents pieces are checked against warehouse stock when the warehouse checkbox is
            // enabled and checked, or when it is disabled.
            if (((chkUseWarehouse.Enabled && chkUseWarehouse.Checked) || !chkUseWarehouse.Enabled) && e.Cell.Band == grdMain.DisplayLayout.Bands["Presents"] && e.Cell == e.Cell.Row.Cells["Pieces"])
            {
                // A DBNull entry counts as 0 pieces.
                int newPieces = e.NewValue is DBNull ? 0 : (int)e.NewValue;
                if (newPieces > (int)e.Cell.Row.Cells["AvailablePcsInWH"].Value)
                {
                    this.revertActionOnGrid(e);                    
                    valuesChanged = true;

                    ttManager.GetUltraToolTip(grdMain).ToolTipText = SharedStringsHelper.Text("TO_WhOverFlow_Warning", "You don't have enough pieces in selected warehouse.");
                    // The cell rectangle is offset by the grid's location, so the tooltip point is
                    // given relative to the grid's parent.
                    int locationXOfApWH = e.Cell.GetUIElement().RectInsideBorders.Location.X + grdMain.Location.X;
                    int locationYOfApWH = e.Cell.GetUIElement().RectInsideBorders.Location.Y + grdMain.Location.Y;                    
                    ttManager.ShowToolTip(grdMain, new Point(locationXOfApWH, locationYOfApWH));
                }
                else if (newPieces < 0)
                {
                    this.revertActionOnGrid(e);                    
                    valuesChanged = true;
                }
                else
                {
                    this.confirmActionOnGrid(e);
                }
            }
            else if (e.Cell.Band == grdMain.DisplayLayout.Bands["Products"] && e.Cell == e.Cell.Row.Cells["Discount"] && e.NewValue != null && !(e.NewValue is DBNull))
            {
                TOValueVO toValue = (TOValueVO)e.Cell.Row.Cells["ToValue"].Value;
                // The checks below run one after another. Because a revert sets Cancel, a later
                // check can still reject a value that an earlier one confirmed.
                if (MS.UseMaxDiscountForDiscountForFSMTypes.Contains(this.TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey))
                {
                    if (toValue.TOitem.MaximalDiscount.HasValue)
                    {
                        if (Convert.ToDecimal(e.NewValue) > toValue.TOitem.MaximalDiscount.Value)
                        {
                            revertActionOnGrid(e);
                            valuesChanged = true;
                        }
                        else
                        {
                            confirmActionOnGrid(e);
                        }
                    }
                }

                // A null MaximalDiscount cell converts to 0 here, so with this option on, any
                // positive discount is rejected for that row.
                if (MS.ValidateDiscountByMaximalDiscount && Convert.ToDecimal(e.NewValue) > Convert.ToDecimal(e.Cell.Row.Cells["MaximalDiscount"].Value))
                {
                    revertActionOnGrid(e);
                    valuesChanged = true;
                }
                if (MS.UseDefaultDiscountAsMaxForFSMTypes.Contains(this.TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey))
                {

                    if (e.Cell.Row.Cells["MaximalDiscountFromDefault"].Value != null && Convert.ToDecimal(e.NewValue) > Convert.ToDecimal(e.Cell.Row.Cells["MaximalDiscountFromDefault"].Value))
                    {
                        revertActionOnGrid(e);
                        valuesChanged = true;
                    }
                }
            }
            else if (e.Cell.Band == grdMain.DisplayLayout.Bands["Products"] && e.Cell == e.Cell.Row.Cells["FidelDiscount"] && e.NewValue != null && !(e.NewValue is DBNull))
            {

                // A fidelity discount is checked against MaximalDiscount2, and then against the
                // first applicable limit: the item's maximal discount, then a per-product-type
                // limit, then the global MaxItemDiscount.
                if (MS.ValidateDiscount2ByMaximalDiscount2 && e.Cell.Row.Cells["MaximalDiscount2"].Value != null && Convert.ToDecimal(e.NewValue) > Convert.ToDecimal(e.Cell.Row.Cells["MaximalDiscount2"].Value))
                {
                    revertActionOnGrid(e);
                    valuesChanged = true;
                }

                TOValueVO toValue = (TOValueVO)e.Cell.Row.Cells["ToValue"].Value;
                if (toValue.TOitem.MaximalDiscount.HasValue)
                {
                    if (Convert.ToDecimal(e.NewValue) > toValue.TOitem.MaximalDiscount.Value)
                    {
                        revertActionOnGrid(e);
                        valuesChanged = true;
                    }
                    else
                    {
                        confirmActionOnGrid(e);
                    }
                }
                else if (MS.MaximalItemFidelityDiscountForProductType.Exists(p => p.Key == toValue.Product.Type.TypeKey))
                {
                    // The per-type limit is stored as text and parsed with the invariant culture.
                    // For example, a limit of "15.5" makes an entry of 20 be reverted.
                    if (Convert.ToDecimal(e.NewValue) > decimal.Parse(MS.MaximalItemFidelityDiscountForProductType.First(p => p.Key == toValue.Product.Type.TypeKey).Value, CultureInfo.InvariantCulture))
                    {
                        revertActionOnGrid(e);
                        valuesChanged = true;
                    }
                    else
                    {
                        confirmActionOnGrid(e);
                    }
                }
                else if (MS.MaxItemDiscount != 0 && Convert.ToDecimal(e.NewValue) > MS.MaxItemDiscount)
                {
                    revertActionOnGrid(e);
                    valuesChanged = true;
                }
                else
                {
                    confirmActionOnGrid(e);
                }            
            }
            else if ((
                (settings == null || !settings.AllowNegative) &&
                e.Cell.Band == grdMain.DisplayLayout.Bands["Products"] && (e.Cell == e.Cell.Row.Cells["Pieces"] || e.Cell == e.Cell.Row.Cells["Discount"] || e.Cell == e.Cell.Row.Cells["ReturnPieces"]) &&
                ((e.NewValue.GetType().Equals(typeof(int)) && (int)e.NewValue < 0) || (e.NewValue.GetType().Equals(typeof(decimal)) && (decimal)e.NewValue < 0)))
            )
            {
                revertActionOnGrid(e);
                valuesChanged = true;
            }
            else if (settings != null && settings.NegativeOnly &&              
                ((e.NewValue.GetType().Equals(typeof(int)) && (int)e.NewValue > 0) || (e.NewValue.GetType().Equals(typeof(decimal)) && (decimal)e.NewValue > 0)))
            {
                revertActionOnGrid(e);
                valuesChanged = true;
            }

            // On-the-fly verification runs only outside a refresh, for discount edits, and for
            // piece edits unless the TO's current state is excluded.
            if (!_isRefreshing && !valuesChanged && MS.ValidateGridOnTheFly && e.Cell.Band == grdMain.DisplayLayout.Bands["Products"] && 
                (
                    (e.Cell == e.Cell.Row.Cells["Discount"] || e.Cell == e.Cell.Row.Cells["FidelDiscount"]) ||
                    (!MS.ValidateGridOnTheFly_ExcludePiecesInStates.Contains(TOinstance.Values.State.TypeKey) && e.Cell == e.Cell.Row.Cells["Pieces"])                        
                )
            )
            {
                // The new value is applied to the row's TOValueVO before the grid commits, so
                // Verify sees the edit; the old values are kept so they can be restored.
                TOValueVO toValue = (TOValueVO)e.Cell.Row.Cells["ToValue"].Value;
                
                int oldValue = toValue.Value;
                decimal oldDiscountNonLeg = toValue.DiscountNonLeg;
                decimal? oldDiscount = toValue.Discount;

                if (e.Cell == e.Cell.Row.Cells["Pieces"])
                {
                    toValue.Value = e.NewValue.GetType().Equals(typeof(DBNull)) ? 0 : (int)e.NewValue;
                    toValue.Price = (decimal)e.Cell.Row.Cells["Price"].Value;
                    toValue.Discount = (decimal)e.Cell.Row.Cells["Discount"].Value;
                }
                else if (e.Cell == e.Cell.Row.Cells["Discount"])
                {
                    toValue.Discount = (decimal)e.NewValue;
                }
                else if (e.Cell == e.Cell.Row.Cells["FidelDiscount"])
                {
                    toValue.DiscountNonLeg = (decimal)e.NewValue;
                    toValue.DiscountNonLegEdited = true;
                }

                // Marks the verification as an on-the-fly check rather than a state change.
                TOinstance.StateShiftParameter = "ONTHEFLY";

                string msg;
                string title;
                if (!TOinstance.Verify(out msg, out title))
                {
                    // On failure, the model fields changed above are restored, the errors are
                    // shown, and the cell edit is cancelled.
                    if (e.Cell == e.Cell.Row.Cells["Pieces"] || e.Cell == e.Cell.Row.Cells["Discount"])
                    {
                        toValue.Value = oldValue;
                        toValue.Discount = oldDiscount;
                    }
                    else if (e.Cell == e.Cell.Row.Cells["FidelDiscount"])
                    {
                        toValue.DiscountNonLeg = oldDiscountNonLeg;
                        toValue.DiscountNonLegEdited = false;
                    }
                    AppMessageBox.Show(msg, LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    revertActionOnGrid(e);
                }
                else
                {

                    // Verification may have changed other products; each one flagged
                    // ModifiedByValidator is cleared and its grid item is refreshed from the
                    // model.
                    foreach (var it in TOinstance.TOvaluesProducts.Where(x => x.ModifiedByValidator))
                    {
                       it.ModifiedByValidator = false;
                        var tovalueForGrid = ((ToValuesInGroups) bsTOvalueForGrid.DataSource).Products.FirstOrDefault(x => x.ToValue.Id == it.Id);
                        if (tovalueForGrid != null)
                        {
                            tovalueForGrid.FidelDiscount = it.DiscountNonLeg;
                            if (it.Discount.HasValue)
                            {
                                tovalueForGrid.Discount = it.Discount.Value;
                            }

                            // If the validator changed the row being edited, the user's discount
                            // is dropped so it does not overwrite the validator's values.
                            if ((e.Cell == e.Cell.Row.Cells["Discount"] || e.Cell == e.Cell.Row.Cells["FidelDiscount"]) &&
                                     (toValue.Id == tovalueForGrid.ToValue.Id))
                            {
                                e.Cancel = true; // will skip Discount with Leg and DiscountNonLeg updates
                            }
                            bsTOvalueForGrid.ResetItem(bsTOvalueForGrid.IndexOf(tovalueForGrid));
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// The rejected cell is highlighted, the edit is cancelled, and focus and selection stay on
        /// that cell alone. The cell is also stored in _forcedFormulasRecalculationForCell.
        /// </summary>
        private void revertActionOnGrid(BeforeCellUpdateEventArgs e)
        {
            e.Cell.Appearance.BackColor = Color.Salmon;
            e.Cancel = true;
            grdMain.ActiveCell = e.Cell;
            grdMain.ActiveRow = e.Cell.Row;
            grdMain.Selected.Cells.Clear();
            grdMain.Selected.Cells.Add(e.Cell);
            _forcedFormulasRecalculationForCell = e.Cell;
        }

        private void confirmActionOnGrid(BeforeCellUpdateEventArgs e)
        {
            // A light yellow background marks an accepted edit, and the warehouse-overflow tooltip
            // text is cleared.
            e.Cell.Appearance.BackColor = Color.FromArgb(255, 255, 192);
            ttManager.GetUltraToolTip(grdMain).ToolTipText = "";
            // Lets BeforeCellDeactivate allow focus to leave the cell.
            _canGoToNextCell = true;
        }

        private void grdMain_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // for not to loose focus while pressing Enter
            if (grdMain.ActiveCell.Column.Header.Caption != "Pieces") return;

            UltraGrid grid = (UltraGrid)sender;

            // Leaving is allowed for an empty or zero value, or one equal to the stored TOValueVO
            // value, meaning no new quantity was entered.
            if (grid.ActiveCell.Value == null || (int)grid.ActiveCell.Value == 0 || (int)grid.ActiveCell.Value == ((TOValueVO)((UltraGridRow)grid.ActiveRow).Cells["ToValue"].Value).Value)
            {
                _canGoToNextCell = true;
            }

            if (!_canGoToNextCell)
            {
                e.Cancel = true;
            }
        }

        private void teNote_AfterEnterEditMode(object sender, EventArgs e)
        {
            // Selecting all on entering edit mode makes typing replace the whole note.
            teNote.SelectAll();
        }

        private void teNote2_AfterEnterEditMode(object sender, EventArgs e)
        {
            teNote2.SelectAll();
        }

        public bool CheckForSavingOnNextTabOnCR()
        {
            // Delegates to Save; it differs from the completion check only in which of the three
            // flags is set.
            return Save(false, true, false);
        }

        public bool CheckForSavingOnTryToCompleteCR()
        {
            // Focus moves to cmbTemplate before saving, so the control that had focus loses it
            // first.
            cmbTemplate.Focus();
            return Save(false, false, true);
        }
    }
}
