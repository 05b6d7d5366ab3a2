/*
 * Keeps a transfer order's values in step with the detail screen: picking an institution, changing
 * the distributor, typing notes and editing product grid cells each write into TOinstance.Values
 * and, for the distributor and most grid edits, mark it dirty. Choosing an institution resets
 * dependent data, reloads the institution view, profile label, fidelity column and pay day, and
 * then may refresh data, preload the last used distributor and reload stock. A grid edit copies
 * the cell into the row's TOValueVO, may pick the best ratio or sales discount for the new piece
 * count, and then recalculates summaries through calcManager. The MS settings decide which of
 * these steps run.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Client.Win.Base.Services;
using Dalnetix.TOrder.Service.Contract;

using Infragistics.Win.UltraWinSchedule;

namespace Dalnetix.WinClient.Controls.TransferOrder {
	public partial class TOdetailCTRL : AppBaseUserControl {
		private void persInstQuickSelectorCTRL1_ItemSelected(object sender, PersInstQuickSelectorCTRL.ItemSelectedEventArgs e) {
			// The full reset runs when no institution is set yet or a different Id is picked.
			// Clearing the selection while an institution is set goes to the else branch, which
			// only sets the institution to null.
			if (TOinstance.Values.Institution == null || (e.SelectedItem != null && !TOinstance.Values.Institution.Id.Equals(((InstitutionVO)e.SelectedItem).Id))) {
				// This compares references, so the bill-to institution is kept only when both
				// sides are null.
				if (TOinstance.Values.Institution != e.SelectedItem as InstitutionVO){
					TOinstance.Values.BillToInstitution = null;
				}
				TOinstance.Values.Institution = e.SelectedItem as InstitutionVO;
				TOinstance.PopulateInstitution(true, AppSession.Instance.DataOwnerUser.Values, false);
				grdRatings.Tag = null;
			}
			else{
				// Picking the same Id again swaps in the new object without repopulating the
				// order.
				TOinstance.Values.Institution = e.SelectedItem as InstitutionVO;
			}

			RefreshInstitutionDetail();

			if (TOinstance.Values.TOtemplate != null) {
				// If no profile is configured for the template's FSM type, FirstOrDefault yields a
				// default pair and LoadProfileValue gets a null key.
				this.LoadProfileValue(MS.ProfileToDisplayOnDetailByFSMType.FirstOrDefault(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey).Value, lblProfileValue, lblProfile, true);
			}
			// Promoted takes whatever the label shows, so with no template it keeps the previous
			// institution's text.
			TOinstance.Values.Promoted = lblProfileValue.Text;

			// This must follow the profile load, because it compares the configured value against
			// lblProfileValue.Text.
			EnableFidelityColumnByModuleSettingsAndProfile();

			tlpEditors.Enabled = true;
			panBody.Enabled = true;

			if (TOinstance.Values.TOtemplate != null && MS.PreloadPayDayForFSMtypeFromProfileId.ContainsKey(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey)) {
				PreloadPayDay(true);
			}

			SelectedPriority = null;

			_institutionChanged = true;

			// && binds tighter than ||, so data refreshes when RefreshAfterInstitutionChanged is
			// set, or when the template's FSM type is listed for showing pieces of recent orders.
			if (MS.RefreshAfterInstitutionChanged || TOinstance.Values.TOtemplate != null && MS.ShowPiecesForLastNTO_ForFSMType.Contains(TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey)) {
				RefreshData(false);
			}

			preloadBillToAddress();

			// The last distributor is preloaded only when the setting is on, a template exists,
			// cmbDistributor is not hidden for its FSM type, and no distributor is chosen yet.
			if (MS.PreloadLastUsedDistributor && TOinstance.Values.TOtemplate != null && !MS.HiddenControlsByFSMType.Any(p => p.FSMTypeKey == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey && p.ControlName == "cmbDistributor") && SelectedDistributor == null){
				// With no institution the result is null, and HasValue below is false.
				var lastDistributor = TOinstance.Values.Institution == null ? null : OrderService.GetLastUsedDistributor(TOinstance.Values.Institution.Id);
				if (lastDistributor.HasValue){
					foreach (var i in cmbDistributor.Items){
						if (((DistributorVO)i.DataValue).Id == lastDistributor.Value){
							cmbDistributor.SelectedItem = i;
							// Returning here skips RefreshDistributorCode below, so the stock
							// reload is done first. Setting SelectedItem raises the distributor
							// change handler, which refreshes the distributor code itself.
							if (MS.LoadStockAfterInstitutionChanged) {
								ReloadStockAsync();
							}
							return;
						}
					}
				}
			}

			// This is reached when nothing was preloaded, including when the last used Id matched
			// no item in cmbDistributor.
			if (TOinstance.Values.TOtemplate != null) {
				RefreshDistributorCode(true);
			}

			if (MS.LoadStockAfterInstitutionChanged) {
				ReloadStockAsync();
			}
		}

		private void EnableFidelityColumnByModuleSettingsAndProfile() {
			// FSM types without a configured profile value leave the column's activation as it
			// was. For example, if the configured value is "A" and the label shows "B", the column
			// becomes NoEdit.
			if (TOinstance.Values.TOtemplate != null && MS.EnableFidelDiscountWhenProfileValueIsThis.Any(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey)) {
				if (MS.EnableFidelDiscountWhenProfileValueIsThis.First(p => p.Key == TOinstance.Values.TOtemplate.TOtemplateFSMType.TypeKey).Value != lblProfileValue.Text) {
					grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellActivation = Activation.NoEdit;
				}
				else {
					grdMain.DisplayLayout.Bands["Products"].Columns["FidelDiscount"].CellActivation = Activation.AllowEdit;
				}
			}
		}

		private void RefreshInstitutionDetail() {
			// With no institution the view and ratings keep showing the previous institution.
			if (TOinstance.Values.Institution != null) {
				var detail = new InstitutionBO(TOinstance.Values.Institution);
				institutionViewCTRL1.Institution = detail;
				// Guid.Empty switches this lookup off, so the stored profile value is not updated.
				if (MS.EditDisabledFidelityDiscountForProductType_ProfileId != Guid.Empty) {
					_profileValueForEnablingDisabledDiscount2 = DynFldItemBO.FindValue(MS.EditDisabledFidelityDiscountForProductType_ProfileId, TOinstance.Values.Institution);
				}
				if (!MS.HideRatingsOnDetail) {
					grdRatings.RefreshRatings(TOinstance.Values.Institution, "TO_RATING");
				}
			}
		}

		private void teNote_TextChanged(object sender, EventArgs e) {
			// The note is ignored while no order instance is attached.
			if (TOinstance != null) {
				TOinstance.Values.Note = teNote.Text;
			}
		}

		private void teNote2_TextChanged(object sender, EventArgs e) {
			if (TOinstance != null) {
				TOinstance.Values.Note2 = teNote2.Text;
			}
		}

		private void cmbDistributor_ValueChanged(object sender, EventArgs e) {
			TOinstance.Values.Distributor = cmbDistributor.SelectedItem == null ? null : (DistributorVO)cmbDistributor.SelectedItem.DataValue;
			TOinstance.Values.SetDirty();

			// Active distributors are taken for the date in dteDate.
			var activeDistributors = welvolor.dalnetix.Core.Objects.StaticLists.DistributorSL.Instance.GetActiveListForTransferOrders(dteDate.DateTime);

            // A null list also skips the distributor code refresh, the optional data refresh and
            // the chkDeffered caption.
            if (activeDistributors == null)
                return;

			if (TOinstance != null && TOinstance.Values.TOtemplate != null){
				var template = AppSession.Instance.TransferOrderTemplates.FirstOrDefault(x=> x.Id == TOinstance.Values.TOtemplate.Id);
				// An empty AllowedDistributorsId list means the template does not restrict
				// distributors.
				if (template != null  && template.AllowedDistributorsId.Count > 0) {
					activeDistributors = activeDistributors.Where(x=> template.AllowedDistributorsId.Contains(x.Id));
				}
			}

			// The second distributor list is rebuilt from scratch and leaves out the primary
			// distributor.
			cmbSecondDistributor.Items.Clear();
			foreach (DistributorVO d in activeDistributors) {
				if (TOinstance.Values.Distributor == null || d.Id != TOinstance.Values.Distributor.Id) {
					var valueItem = new ValueListItem(d, d.Name);
					cmbSecondDistributor.Items.Add(valueItem);
				}
			}

			RefreshDistributorCode(true);
			if (MS.RefreshAfterDistributorChanged) {
				RefreshData(false);
			}
			// With no distributor the caption becomes null.
			chkDeffered.Text = TOinstance.Values.Distributor?.Idno1;
		}
		private void grdMain_AfterCellUpdate(object sender, CellEventArgs e) {
			// While editing is off nothing is copied, and the formula and back colour steps at the
			// end are skipped too.
			if (!_canEdit) {
				return;
			}

			TOValueVO toValue = (TOValueVO)e.Cell.Row.Cells["ToValue"].Value;

			switch (e.Cell.Column.Key) {
				case "Pieces": {
					toValue.Value = (int)e.Cell.Value;

					toValue.Price = (decimal)e.Cell.Row.Cells["Price"].Value;
					toValue.Discount = (decimal)e.Cell.Row.Cells["Discount"].Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();

					// Automatic selection runs only when it is enabled, the row has ratio choices
					// and the user has not picked one manually.
					if (MS.ApplyBestRatioAutomaticaly && e.Cell.Row.Cells["SelectedRatio"].ValueList != null && e.Cell.Row.Cells["SelectedRatio"].ValueList.ItemCount > 0 && !toValue.RatioSelectedManually) {
						int idx = -1;
						int? freePieces = null;
						decimal? discount = null;
						// The score mixes units: for a Ratio it is the count of free pieces, for a
						// SalesDiscountVO it is CalculatedDiscount. Because the test is strictly
						// greater, the first candidate wins a tie.
						decimal bestDiscount = 0;
						SalesDiscountVO tOdicount = null;

						for (int i = 0; i < e.Cell.Row.Cells["SelectedRatio"].ValueList.ItemCount; i++) {
							if (e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(i) is Ratio && (e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(i) as Ratio).Pieces > 0) {
								var rat = e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(i) as Ratio;
								// Integer division counts whole ratio blocks. For example, 25
								// pieces with a 10+1 ratio gives 25/10*1 = 2 free pieces and a
								// score of 2.
								if ((int)e.Cell.Value >= rat.Pieces && (int)e.Cell.Value / rat.Pieces * rat.FreePieces > bestDiscount) {
									bestDiscount = (int)e.Cell.Value / rat.Pieces * rat.FreePieces;
									freePieces = (int)e.Cell.Value / rat.Pieces * rat.FreePieces;
									idx = i;
									if (!MS.BestRatio_DontClearDiscount) {
										discount = 0;
									}
									tOdicount = null;
								}
							}
							else if (e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(i) is SalesDiscountVO) {
								var tOdicountItem = e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(i) as SalesDiscountVO;
								// A discount whose paid pieces threshold is not reached is never a
								// candidate.
								if (tOdicountItem.PaidPieces != null && (int)e.Cell.Value < tOdicountItem.PaidPieces) {
									continue;
								}

								if (tOdicountItem.CalculatedDiscount((int)e.Cell.Value) > bestDiscount) {
									bestDiscount = tOdicountItem.CalculatedDiscount((int)e.Cell.Value);
									// For example, PaidPieces 12 and FreePieces 2 on 30 pieces
									// gives 30/12*2 = 4. A null or zero PaidPieces gives 0 free
									// pieces.
									freePieces = tOdicountItem.PaidPieces == null || tOdicountItem.PaidPieces == 0 ? 0 : (int)e.Cell.Value / tOdicountItem.PaidPieces.Value * tOdicountItem.FreePieces.Value;
									// Without a percentage, discount keeps any value set by an
									// earlier candidate.
									if (tOdicountItem.Percentage != null) {
										discount= Convert.ToDecimal(tOdicountItem.Percentage.Value);
									}
									tOdicount = tOdicountItem;
									idx = i;
								}
							}
						}

						// The winner is written both to the grid cells and to toValue so that they
						// match.
						if (idx >= 0) {
							e.Cell.Row.Cells["SelectedRatio"].ValueList.SelectedItemIndex = idx;
							e.Cell.Row.Cells["SelectedRatio"].Value = e.Cell.Row.Cells["SelectedRatio"].ValueList.GetValue(idx);
							if (freePieces != null) {
								e.Cell.Row.Cells["FreePieces"].Value = freePieces;
								toValue.FreePieces = freePieces.Value;
							}
							if (discount != null) {
								e.Cell.Row.Cells["Discount"].Value = discount;
								toValue.Discount = discount;
							}
							if (tOdicount != null) {
								toValue.DistributorActionCode = tOdicount.DistributorActionCode;
								toValue.TODiscount = tOdicount;
							}
						}
						else {
							// With no candidate the row falls back to an empty Ratio and no free
							// pieces. The discount is cleared unless BestRatio_DontClearDiscount
							// is set.
							e.Cell.Row.Cells["SelectedRatio"].ValueList.SelectedItemIndex = -1;
							e.Cell.Row.Cells["SelectedRatio"].Value = new Ratio();
							e.Cell.Row.Cells["FreePieces"].Value = 0;
							toValue.FreePieces = 0;

							if (!MS.BestRatio_DontClearDiscount) {
								e.Cell.Row.Cells["Discount"].Value = 0;
								toValue.Discount = 0;
							}

							toValue.DistributorActionCode = "";
							toValue.TODiscount = null;
						}
					}

					// A manual choice is checked again against the new piece count.
					if (toValue.RatioSelectedManually) {
						if (e.Cell.Row.Cells["SelectedRatio"].Value is SalesDiscountVO) {
							var discount = e.Cell.Row.Cells["SelectedRatio"].Value as SalesDiscountVO;
							// Dropping below the threshold removes the choice and clears the
							// manual flag, so later edits can select a ratio automatically again.
							if (toValue.Value < discount.PaidPieces) {
								e.Cell.Row.Cells["FreePieces"].Value = 0;
								e.Cell.Row.Cells["SelectedRatio"].ValueList.SelectedItemIndex = -1;
								e.Cell.Row.Cells["SelectedRatio"].Value = new Ratio();
								toValue.DistributorActionCode = "";
								toValue.TODiscount = null;
								toValue.RatioSelectedManually = false;
							}
							else {
								if (discount.PaidPieces != 0) {
									// For example, 25 pieces with PaidPieces 10 and FreePieces 1
									// gives 2 free pieces.
									e.Cell.Row.Cells["FreePieces"].Value = (toValue.Value / discount.PaidPieces) * discount.FreePieces;
								}
							}
						}
						else if (e.Cell.Row.Cells["SelectedRatio"].Value is Ratio) {
							var ratio = e.Cell.Row.Cells["SelectedRatio"].Value as Ratio;
							// Unlike the sales discount branch, this keeps the Ratio as the cell
							// value and only clears the list index.
							if (toValue.Value < ratio.Pieces) {
								e.Cell.Row.Cells["FreePieces"].Value = 0;
								e.Cell.Row.Cells["SelectedRatio"].ValueList.SelectedItemIndex = -1;
								toValue.DistributorActionCode = "";
								toValue.TODiscount = null;
								toValue.RatioSelectedManually = false;
							}
							else if (ratio.Pieces != 0) {
								e.Cell.Row.Cells["FreePieces"].Value = (toValue.Value / ratio.Pieces) * ratio.FreePieces;
							}
						}
					}

					RefreshSummaries();
					break;
				}
				case "ReturnPieces": {
					toValue.ReturnPieces = (int)e.Cell.Value;

					toValue.Price = (decimal)e.Cell.Row.Cells["Price"].Value;

					// Visible columns are checked in order, and each later one overwrites the
					// earlier. ReturnPrice beats LastButOnePrice, which beats AveragePrice. With
					// none visible, ReturnPrice stays unchanged.
					if (e.Cell.Band.Columns.Exists("AveragePrice") && !e.Cell.Band.Columns["AveragePrice"].Hidden) {
						toValue.ReturnPrice = (decimal)e.Cell.Row.Cells["AveragePrice"].Value;
					}

					if (e.Cell.Band.Columns.Exists("LastButOnePrice") && !e.Cell.Band.Columns["LastButOnePrice"].Hidden) {
						toValue.ReturnPrice = (decimal)e.Cell.Row.Cells["LastButOnePrice"].Value;
					}

					if (e.Cell.Band.Columns.Exists("ReturnPrice") && !e.Cell.Band.Columns["ReturnPrice"].Hidden) {
						toValue.ReturnPrice = (decimal)e.Cell.Row.Cells["ReturnPrice"].Value;
					}

					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "Discount": {
					toValue.Discount = (decimal)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "FidelDiscount": {
					toValue.DiscountNonLeg = (decimal)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "FreePieces": {
					// An unchanged value is neither marked dirty nor recalculated.
					if (toValue.FreePieces == (int)e.Cell.Value) {
						break;
					}

					toValue.Price = (decimal)e.Cell.Row.Cells["Price"].Value;
					toValue.FreePieces = (int)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "CashDiscount": {
					toValue.CashDiscount = (decimal)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "TotalDiscount": {
					// The calculated total is stored only when saving is enabled and the row is
					// already dirty. This step does not make the row dirty itself.
					if (!MS.SaveCalculatedDiscount || !toValue.IsDirty) {
						break;
					}

					toValue.StoredDiscount = (decimal)e.Cell.Value;
					RefreshSummaries();
					break;
				}
				case "Profit": {
					toValue.Profit = (decimal)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "MaximalDiscount": {
					// The discount is capped at the maximum. For example, a maximum of 10 against
					// a discount of 15 sets Discount to 10.
					if (MS.ValidateDiscountByMaximalDiscount && (decimal)e.Cell.Value < (decimal)e.Cell.Row.Cells["Discount"].Value) {
						e.Cell.Row.Cells["Discount"].Value = e.Cell.Value;
					}
					break;
				}
				case "Pieces2": {
					// An emptied cell counts as 0 pieces.
					toValue.Pieces2 = (int?)e.Cell.Value ?? 0;

					toValue.Price = (decimal)e.Cell.Row.Cells["Price"].Value;
					toValue.Discount = (decimal)e.Cell.Row.Cells["Discount"].Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "Pieces3": {
					toValue.Pieces3 = (int)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "Pieces4": {
					toValue.Pieces4 = (int)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "ReturnPrice": {
					toValue.ReturnPrice = (decimal)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					RefreshSummaries();
					break;
				}
				case "Voucher": {
					// Voucher fields do not change totals, so summaries are not recalculated.
					toValue.Voucher = (string)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					break;
				}
				case "VoucherDate": {
					toValue.VoucherDate = (DateTime)e.Cell.Value;
					toValue.SetDirty();
					TOinstance.Values.SetDirty();
					break;
				}
			}


			// This runs for every column, including keys the switch does not handle.
			setDelayedFormulas(e.Cell);
			// The cell's back colour goes back to the column default.
			e.Cell.Appearance.BackColor = e.Cell.Column.CellAppearance.BackColor;
		}

		private void RefreshSummaries() {
			// Every summary refresh in these handlers goes through this single recalculation.
			calcManager.ReCalc();
		}

	
	}
}
