/*
 * Fills the stock column of a transfer order's product grid and limits what may be ordered against
 * those stocks. ReloadStockAsync asks the server for stock figures but waits only two seconds. On
 * timeout or failure it applies local data through LoadStocksLocally, and a late server answer is
 * still shown once it arrives. ShowStocks and LoadStocksLocally coordinate through the
 * _offlineStockLoaded wait handle, which LoadStocksLocally resets while it works and sets again
 * when it is done. ShowStocks writes stock values into the rows and order values, lowers or locks
 * products under minimal stock, and stores snapshots of locked products; the rest handles grid
 * editing gestures, clipboard copying, order number and owner assignment, and disposal.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.StateMachine;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using TelsaVio.Data;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : AppBaseUserControl
    {
        private async void ReloadStockAsync()
        {
            // The check-stocks toolbar button stays disabled until the server race below resolves.
            // The outer finally re-enables it on every exit, including early returns, which can be
            // before a late server reply is applied.
            tbmMain.Tools["tbData_CheckStocks"].SharedProps.Enabled = false;
            // StockChecked is cleared first and set true only once every display condition below
            // passes, so an early return leaves the order marked as not stock-checked.
            TOinstance.Values.StockChecked = false;

            try
            {
                if (MS.CheckStocksOnServer)
                {
                    try
                    {
                        // Old figures are zeroed before the filters run, so an order that no
                        // longer qualifies shows zeros instead of stale stock. Only the Products
                        // child band of the first top-level row is touched.
                        if (grdMain.Rows.Count > 0 && grdMain.Rows[0].ChildBands.Count > 0)
                            foreach (UltraGridRow row in grdMain.Rows[0].ChildBands["Products"].Rows)
                                if (row.Cells.Exists("Stocks"))
                                    row.Cells["Stocks"].Value = 0;

                        lblDistributorOCValue.Text = "";
                        lblStockInfoDateValue.Text = "";
                        if (TOinstance.Values.Institution == null)
                            return;
                        if (MS.StockInfo_DisplayInStates.Contains(TOinstance.Values.State.Id) == false)
                            return;
                        // Without a distributor code the lookup is skipped unless the module
                        // setting allows stock info without one.
                        var distributorVar = OrderService.GetModuleSetting().AllowStockInfoWithoutDistributorCode;
                        if (TOinstance.Values.DistributorCode == null && distributorVar == false)
                            return;
                        // An empty template/distributor list means no restriction. Otherwise an
                        // entry must match the order's template and either have a null distributor
                        // or the order's distributor. Example: an entry (template T, null) admits
                        // every order on template T.
                        if (MS.StockInfo_DisplayForTemplatesAndDistibutor.Any())
                        {
                            if (
                                MS.StockInfo_DisplayForTemplatesAndDistibutor.Any(
                                    x =>
                                        x.Key == TOinstance.Values.TOtemplate.Id &&
                                        (x.Value == null || x.Value == TOinstance.Values.Distributor?.Id)) == false)
                            {
                                return;
                            }
                        }

                        TOinstance.Values.StockChecked = true;
                        // The server call runs on the thread pool, and a missing distributor is
                        // sent as Guid.Empty.
                        var newStocks = Task.Run(() => ServerProxy.Instance.GetStock((TOinstance.Values.Distributor?.Id ?? Guid.Empty), TOinstance.Values.Institution.Id, TOinstance.Values.DistributorCode, TOinstance.Values.Date, MS.LoadAlsoMinimalStocks));
                        // The call races a two-second delay, and whichever finishes first decides
                        // whether the grid gets server data now or local data first.
                        var timeoutTask = Task.Delay(TimeSpan.FromSeconds(2.0));
                        var winner = await Task.WhenAny(newStocks, timeoutTask);
                        if (winner == newStocks)
                        {
                            if (newStocks.IsCompletedSuccessfully)
                            {
                                ShowStocks(newStocks.Result);
                            }
                            else
                            {
                                // Rethrowing the unwrapped inner exception sends a server failure
                                // into the catch below, which falls back to local data.
                                throw newStocks.Exception?.InnerException ?? newStocks.Exception;
                            }
                        }
                        else
                        {
                            // On timeout the local data is applied at once while the server call
                            // keeps running. Its continuation runs on the synchronization context
                            // captured here and applies only a successful result, so a late
                            // failure is dropped.
                            LoadStocksLocally();
                            newStocks.ContinueWith(t =>
                            {
                                if (t.IsCompletedSuccessfully)
                                {
                                    ShowStocks(t.Result);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Offline errors are logged as warnings with just the message and other
                        // errors with the full exception; both end in the local fallback.
                        if (await Connectivity.IsClientOfflineAsync(ex))
                        {
                            Log.Warning("Unable to load server stocks, this computer is offline, using local cache: {Error}",
                                ex.Message);
                        }
                        else
                        {
                            Log.Error(ex, "Unable to load server stocks, using local cache.");
                        }
                        LoadStocksLocally();
                    }
                }
            }
            finally
            {
                tbmMain.Tools["tbData_CheckStocks"].SharedProps.Enabled = true;
            }
        }

        private void ShowStocks(List<StockInfoDto> stocks)
        {
            // Waits up to five seconds for LoadStocksLocally to finish. On timeout it logs and
            // continues anyway, and the finally then leaves the handle alone because the wait
            // never succeeded.
            var acquired = _offlineStockLoaded.WaitOne(TimeSpan.FromSeconds(5));
            if (!acquired)
            {
                Log.Warning("ShowStocks: timeout while waiting for _offlineStockLoaded (possible reentrancy/deadlock).");
            }
            try
            {
                if (stocks == null)
                    return;


                // Results from more than one distributor are rejected as a whole: only the label
                // is set and no grid cell changes.
                if (stocks.GroupBy(x => x.DistributorId).Count() > 1)
                {
                    lblDistributorOCValue.Text = LocalizeKey("TO_ManyDistributionCenters",
                        "More than one distribution center obtained.");
                    return;
                }
                StockInfoDto first = stocks.FirstOrDefault();
                if (first != null)
                {
                    // The distributor name comes from the ET lookup by id and falls back to an
                    // empty string when no name is found.
                    lblDistributorOCValue.Text =
                        Distributors.ET[first.DistributorId]?.Name ?? "";
                    lblStockInfoDateValue.Text = first.Date.ToString("dd.MM. yyyy HH:mm");
                }

                if (grdMain.Rows.Count == 0 || grdMain.Rows[0].ChildBands.Count == 0)
                    return;

                List<StockMinimalWhiteList> stockMinimalWhiteList = new List<StockMinimalWhiteList>();
                List<TOValueHistoricalSalesVO> whiteListDoneIssues = new List<TOValueHistoricalSalesVO>();
                // The minimal-stock whitelist for this institution is reduced to entries whose
                // validity window contains the order date. A null ValidFrom or ValidTo counts as
                // unbounded.
                if (MS.DisableProductBasedOnMinimalStock)
                {
                    stockMinimalWhiteList = MS_StockWhiteList.WhiteList.Where(x => x.InstitutionICO == TOinstance.Values.Institution.Ico && (x.ValidFrom == null || x.ValidFrom.Value <= TOinstance.Values.Date.Date) && (x.ValidTo == null || x.ValidTo.Value >= TOinstance.Values.Date.Date)).ToList();
                    // Min over nullable dates ignores nulls and yields null for an empty list or
                    // all-null dates. In that case no handout statistics are loaded and nothing is
                    // counted against the whitelist.
                    DateTime? earliestValidFrom = stockMinimalWhiteList.Min(x => x.ValidFrom);
                    if (earliestValidFrom.HasValue)
                    {
                        whiteListDoneIssues = TOValueBO.GetHandoutStatistics(
                            TOinstance.Values.Institution,
                            MS.LoadPiecesForLastNTOStates,
                            earliestValidFrom,
                            TOinstance.Values.Id
                        );
                    }
                }

                string toValPiecesLoweredDueToStock = "";
                List<StockInfoDto> itemsForSNAPPSHOT = new List<StockInfoDto>();
                // Each product row with a Stocks cell and a TOValueVO takes the first stock entry
                // with its product id. Rows without a match keep their current cell value.
                foreach (UltraGridRow row in grdMain.Rows[0].ChildBands["Products"].Rows)
                {
                    if (row.Cells.Exists("Stocks"))
                    {
                        UltraGridCell stockCell = row.Cells["Stocks"];
                        object obj = row.Cells["ToValue"].Value;
                        if (obj is TOValueVO toVal)
                        {
                            var item = stocks.FirstOrDefault(x => x.ProductId == toVal.Product.Id);
                            if (item != null)
                            {
                                stockCell.Value = item.Stock;
                                toVal.Stock = item.Stock;
                                toVal.MinimalStock = item.MinStock;
                                // Only products whose stock is below a known minimal stock are
                                // restricted, and only when the module setting enables it.
                                if (MS.DisableProductBasedOnMinimalStock && item.MinStock != null && item.Stock < item.MinStock.Value)
                                {
                                    var white = stockMinimalWhiteList?.FirstOrDefault(x => x.ProductId == item.ProductId);

                                    if (white != null)
                                    {
                                        // take into account all possible issues that still are not part of WarehouseOut in MOSS
                                        var whiteListedPiecesToRemove = (whiteListDoneIssues?.Where(x =>
                                            !x.IsSummary &&
                                            x.Product.Id == item.ProductId &&
                                            (white.ValidFrom == null || x.Date.Date >= white.ValidFrom) &&
                                            (white.ValidTo == null || x.Date.Date <= white.ValidTo))
                                            .Sum(x => x.Pieces));
                                        // Reserved whitelist pieces minus non-summary pieces
                                        // already issued for this product inside the whitelist
                                        // window give what is left. Example: 10 reserved and 7
                                        // issued leave 3; once 10 or more are issued the row is
                                        // locked.
                                        toVal.LeftForWhiteListing = white.PiecesReserved - whiteListedPiecesToRemove;

                                        var whiteListedPiecesAllowed = whiteListedPiecesToRemove;
                                        if (whiteListedPiecesAllowed >= white.PiecesReserved)
                                        {
                                            row.Activation = Activation.NoEdit;
                                        }
                                    }
                                    else
                                    {
                                        // A product that is not whitelisted is locked and queued
                                        // for a snapshot, with its entry's date replaced by today.
                                        row.Activation = Activation.NoEdit;
                                        itemsForSNAPPSHOT.Add(item);
                                        item.Date = DateTime.Today; // HACK
                                    }

                                    // base stock keeps intact in whiteList scenario
                                    var pieces = (toVal.Stock ?? 0) - (toVal.MinimalStock ?? 0);
                                    // Orderable pieces are the stock above the minimum, floored at
                                    // zero, and this applies to whitelisted products too. Example:
                                    // stock 3 and minimum 5 give 0, so an ordered value of 4 is
                                    // lowered to 0 and listed in the warning.
                                    pieces = int.Max(pieces, 0);

                                    if (toVal.Value > pieces)
                                    {
                                        toValPiecesLoweredDueToStock += toVal.Product.ProductName + " ( from:" + toVal.Value +
                                                    " to:" + pieces + " )" + Environment.NewLine;
                                        row.Cells["Pieces"].Value = pieces;
                                    }
                                }
                            }
                        }
                    }
                }

                // All lowered products are reported in one message after the loop rather than one
                // box per row.
                if (toValPiecesLoweredDueToStock.Length > 0)
                    AppMessageBox.Show(LocalizeKey("TO_PiecesLoweredDueToStocks",
                            "Due to stocks, pieces of these products were lowered:") + Environment.NewLine +
                        toValPiecesLoweredDueToStock,
                        LocalizeKey("TO_Warning", "Warning"));

                // Snapshots for the distributor are cleared before saving, so only products now
                // under minimal stock stay stored. stocks[0] identifies the distributor because
                // results from several distributors already returned above.
                if (itemsForSNAPPSHOT.Count > 0)
                {
                    // clear all data for distributorId
                    WholeSalerStockBO.ClearSnap(stocks[0].DistributorId);

                    // save only products that stocks means less product than is defined in minimal stock
                    foreach (StockInfoDto x in itemsForSNAPPSHOT)
                    {
                        WholeSalerStockBO.SaveSingleSnap(x.Date, x.ProductId, x.DistributorId, x.Stock);
                    }
                }
            }
            finally
            {
                // The handle is set again only when the wait above succeeded.
                if (acquired)
                    _offlineStockLoaded.Set();
            }
        }


        private void LoadStocksLocally()
        {
            try
            {
                // Resetting first makes a ShowStocks call wait until the local pass ends. The
                // finally sets the handle again on every exit, including the early return.
                _offlineStockLoaded.Reset();

                // When local checks are off, nothing is loaded, but the handle is still set in the
                // finally.
                if (MS.CheckStocksAlsoLocaly == false)
                    return;

                // Local data is read synchronously on the calling thread, with Guid.Empty for a
                // missing distributor and minimal stocks not requested.
                var item = DistributorService.GetStock(TOinstance.Values.Distributor?.Id ?? Guid.Empty, TOinstance.Values.Institution.Id,
                    TOinstance.Values.DistributorCode, TOinstance.Values.Date, false);

                if (item != null && item.Any() && grdMain.Rows.Count > 0)
                {
                    foreach (UltraGridRow row in grdMain.Rows[0].ChildBands["Products"].Rows)
                    {
                        var toVal = row.Cells["ToValue"].Value as TOValueVO;
                        // A product row is locked when the local data has an entry for its product
                        // with the WIN_SNAPSHOT batch; other rows keep their activation.
                        if (toVal != null && item.FirstOrDefault(
                                    x => x.Batch == "WIN_SNAPSHOT" && x.ProductId == toVal.Product.Id) !=
                                null)
                        {
                            row.Activation = Activation.NoEdit;
                        }
                    }
                }
            }
            finally
            {
                _offlineStockLoaded.Set();
            }
        }

        /// <summary>
        /// Rewrites the order number from the current number and the institution's ICO. It then
        /// makes the representative found for the institution's district the order's owner; when
        /// none is found the owner stays unchanged.
        /// </summary>
        public static void UpdateNifToNumber(TOtemplateInstanceVO vo)
        {
            vo.TONumber = ZalrolinEsUpdateNifToNumber.UpdateOrderNumber(vo.TONumber, vo.Institution.Ico);

            InstitutionSimpleDto institutionSimple = new InstitutionSimpleDto
            {
                Id = vo.Institution.Id
            };
            // The search service is resolved by name from the service locator on every call.
            Guid? repUserId = Locator
                .Get<IInstitutionSearchService>("InstitutionSearchService")
                .FindRepUserIdByDistrict(institutionSimple);
            if (repUserId.HasValue)
            {
                vo.Owner = new UserVO(repUserId.Value);
            }
        }
        /// <summary>
        /// When the PcsInPackageDoubleClick option is on, double-clicking an editable, non-empty
        /// package-size cell copies that size into Pieces. The cell text must parse as an integer.
        /// </summary>
        private void grdMain_DoubleClick(object sender, EventArgs e)
        {
            if (grdMain.ActiveCell != null &&
                grdMain.ActiveCell.Column.Key == "PiecesPerPkg" &&
                grdMain.ActiveCell.Activation == Activation.AllowEdit &&
                (grdMain.ActiveCell.Value?.ToString() ?? "") != "" &&
                PcsInPackageDoubleClick)
            {
                grdMain.ActiveCell.Row.Cells["Pieces"].Value = int.Parse(grdMain.ActiveCell.Value?.ToString());
            }
        }

        /// <summary>
        /// On entering edit mode in an editable FidelDiscount cell, the mask editor is reset and
        /// its text selected, so typing replaces the value instead of inserting into the mask.
        /// </summary>
        private void grdMain_AfterEnterEditMode(object sender, EventArgs e)
        {
            if (grdMain.ActiveCell != null &&
                grdMain.ActiveCell.Column.Key == "FidelDiscount" &&
                grdMain.ActiveCell.Activation == Activation.AllowEdit)
            {
                ((Infragistics.Win.EditorWithMask)(grdMain.ActiveCell.EditorResolved)).PerformAction(Infragistics.Win.UltraWinMaskedEdit.MaskedEditAction.ResetControl, false, false);
                ((Infragistics.Win.EditorWithMask)(grdMain.ActiveCell.EditorResolved)).PerformAction(Infragistics.Win.UltraWinMaskedEdit.MaskedEditAction.SelectAllText, false, false);
            }
        }

        private void CopyDetailToClipboard()
        {
            // Uses the WPF clipboard to copy company name, ICO and order number separated by
            // commas, then confirms with a message box.
            System.Windows.Clipboard.SetText($"{TOinstance.Values.Institution.CompanyName}, {TOinstance.Values.Institution.Ico}, {TOinstance.Values.TONumber}");
            AppMessageBox.Show(Strings.msgMessageTextCopiedToClipboard,
            Strings.capMessageDetail);
        }

        /// <summary>
        /// Disposes designer components only on explicit disposal, then defers to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
