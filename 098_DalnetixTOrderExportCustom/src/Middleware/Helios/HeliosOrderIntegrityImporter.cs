/*
 * Reconciles local transfer orders in the OrderStateCheck state with header and item rows read
 * from two Helios views, and re-sends what is missing. DoWork reads the header view and then the
 * item view by resetting the shared _browseParams before each DoWorkAsync call, then hands both
 * results to DoWorkInternal. DoWorkInternal matches each order to Helios headers by order number.
 * Depending on the match, it performs the reset action, exports a free-pieces header, or compares
 * and re-exports paid and free items. When every item matches, it performs the
 * ValidOrderTransitionId action. DoWork always returns an empty sequence.
 */
using EServer.Utils;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Export.Custom.Middleware.Helios.Models;
using Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Serilog;
using Serilog.Core;

namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    /// <summary>
    /// The base is built with 120 and the header view name; both view names are set again in DoWork
    /// before each read.
    /// </summary>
    public class HeliosOrderIntegrityImporter : HeliosBaseImporter
    {
        /// <summary>
        /// Only orders in this state are loaded for checking.
        /// </summary>
        public Guid OrderStateCheck { get; set; }
        /// <summary>
        /// Performed on an order that has no matching Helios header at all.
        /// </summary>
        public Guid ResetOrderTransitionId { get; set; }
        /// <summary>
        /// Performed only when every paid and free item was found in Helios with an equal quantity.
        /// </summary>
        public Guid ValidOrderTransitionId { get; set; }

        private readonly IManageOrderService _orderService;
        private readonly IHeliosExportProvider _exportProvider;
        private static readonly ILogger Log = Serilog.Log.ForContext<HeliosOrderIntegrityImporter>();

        public HeliosOrderIntegrityImporter(EServerUtils eSu, IManageOrderService orderService, IHeliosExportProvider exportProvider) : base(eSu, 120, "hvw_PrehledTOHeatherCRM")
        {
            _orderService = orderService;
            _exportProvider = exportProvider;
        }

        /// <summary>
        /// Does nothing; the results of DoWorkAsync are used directly in DoWorkInternal.
        /// </summary>
        protected override void ProcessResult(JObject hResult) { }

        [TransactionAttribute]
        public override IEnumerable<TransferOrderDto> DoWork()
        {
            // Local hours 0 to 4 inclusive are skipped, so 04:59 returns at once and 05:00 runs
            // the check.
            var v = DateTime.Now.Hour;
            if (v >= 0 && v <= 4)
            {
                Log.Information("V noci spim.");
                return Array.Empty<TransferOrderDto>();
            }

            // _browseParams is shared base state read by DoWorkAsync, so it must be set to the
            // header view before the first call and to the item view before the second.
            _browseParams = ConstructBrowseParameters("hvw_PrehledTOHeatherCRM");
            var hResultOrders = DoWorkAsync(true).Result;
            _browseParams = ConstructBrowseParameters("hvw_PrehledTOItemCRM");
            var hResultItems = DoWorkAsync(false).Result;

            DoWorkInternal(hResultOrders, hResultItems);
            return Array.Empty<TransferOrderDto>();
        }

        private async void DoWorkInternal(JObject hResultOrders, JObject hResultItems)
        {
            // One page from 0 to int.MaxValue loads every matching order from the last 50 days,
            // sorted newest change first.
            var oPaging = new PagingInfoDto(0, int.MaxValue);
            SortingInfoDto oSorting = new SortingInfoDto("Changedate", SortDirection.Descending);
            var orders = _orderService.SearchOrder(new TransferOrderSearchFilterDto { States = new List<Guid> { OrderStateCheck }, LoadItems = true, DateFrom = DateTime.Today.AddDays(-50), DateTo = DateTime.Today }, oPaging, oSorting).CurrentData;
            // Keeps orders with no distributor or with this one fixed distributor id.
            orders = orders.Where(x => x.DistributorId == null || x.DistributorId == new Guid("191781E6-9B6C-46B3-AB7D-2032FB959824")).ToList();

            // Headers are materialised once because they are searched for each order; items stay a
            // deferred query and are converted again each time they are filtered below.
            var heliosOrders = EServerUtils.HReturnList(hResultOrders).Select(HeliosOrder.Convert).ToList();
            var heliosOrderItems = EServerUtils.HReturnList(hResultItems).Select(HeliosOrderItem.Convert);

            Log.Information($"Budeme kontrolovat {orders.Count()} objednavek, ktere jsou ve stavu Chyba");

            foreach (var aOrder in orders)
            {
                var oOrder = _orderService.GetOrder(aOrder.Id);
                // Only the first 18 characters are compared, or the whole code if shorter. An
                // 18-character order number N therefore matches both Helios codes N and N followed
                // by "f".
                var heliosOrder = heliosOrders.Where(x => x.Code.Substring(0, x.Code.Length >= 18 ? 18 : x.Code.Length) == oOrder.OrderNumber.Substring(0, oOrder.OrderNumber.Length >= 18 ? 18 : oOrder.OrderNumber.Length)).ToList();

                if (!heliosOrder.Any())
                {
                    // The reset action id is compared case-insensitively; if the order does not
                    // offer it, the order is only logged and skipped.
                    var resetAction = oOrder.AvailableActions.FirstOrDefault(x => string.Equals(x.Id, ResetOrderTransitionId.ToString(), StringComparison.OrdinalIgnoreCase));
                    if (resetAction == null)
                    {
                        Log.Error("Objednavka " + oOrder.OrderNumber + " nebyla nalezena v Heliosu - akce pro doposlani neni k dispozici");
                        continue;
                    }
                    _orderService.PerformAction(resetAction.Id, oOrder, true);
                    Log.Information("Objednavka " + oOrder.OrderNumber + " nebyla nalezena v Heliosu - doposlano");

                    continue;
                }

                // A matched header ending in "f" holds free pieces. If the order has free pieces
                // but no such header, only the header is exported and item checks wait for a later
                // run.
                if (oOrder.Items.Any(x => x.FreePieces > 0) && !heliosOrder.Any(x => x.Code.EndsWith("f")))
                {
                    if (await _exportProvider.ExportOrderFreePieces(oOrder, _exportProvider.GetValidovanyDIC(oOrder)))
                    {
                        Log.Information("Objednavka " + oOrder.OrderNumber + " nemela hlavicku pro KS zdarma v Heliosu - doposlano");
                    }
                    else
                    {
                        Log.Error("Objednavka " + oOrder.OrderNumber + " nemela hlavicku pro KS zdarma v Heliosu - doposlani se nezdarilo");
                    }

                    continue;
                }

                // Stays true only if no item had to be exported and no quantity differed.
                var check = true;

                #region Kamenne lekarny

                // Paid items are those under headers not ending in "f", matched to order items by
                // RegCis equal to Product.Idno2, with the first match used.
                var heliosItem = heliosOrderItems.Where(x => heliosOrder.Any(z => z.ID == x.IDDoklad && !z.Code.EndsWith("f"))).ToList();

                foreach (var oItem in oOrder.Items)
                {
                    // Items with no paid amount have nothing to find under the paid headers.
                    if (oItem.Amount == 0) continue;

                    var item = heliosItem.FirstOrDefault(x => x.RegCis == oItem.Product.Idno2);

                    if (item == null)
                    {
                        var validovany = _exportProvider.GetValidovanyDIC(oOrder);
                        var urciradu = _exportProvider.UrciRaduDokladu(oOrder, true, validovany);
                        var sleva = _exportProvider.GetSlevaNaOrganizaci(oOrder);
                        await _exportProvider.ExportItem(oItem, oOrder, false, validovany, urciradu, sleva);
                        check = false;
                        Log.Information($"Objednavka {oOrder.OrderNumber} nemela placeny Item {oItem.Product.Idno2} v Heliosu - doposlano");
                    }
                    else
                    {
                        // An item that is present with another quantity is only logged, not
                        // re-exported.
                        if (Convert.ToInt32(oItem.Amount) != item.Mnozstvi)
                        {
                            check = false;
                            Log.Error($"Objednavka {oOrder.OrderNumber} ma Item {item.RegCis} v Heliosu, ale ma spatny pocet kusu");
                        }
                    }
                }

                // The same pass is repeated for free pieces against items under the "f" headers,
                // exporting with true and without the organisation discount.
                heliosItem = heliosOrderItems.Where(x => heliosOrder.Any(z => z.ID == x.IDDoklad && z.Code.EndsWith("f"))).ToList();

                foreach (var oItem in oOrder.Items)
                {
                    if (oItem.FreePieces == 0) continue;

                    var item = heliosItem.FirstOrDefault(x => x.RegCis == oItem.Product.Idno2);

                    if (item == null)
                    {
                        var validovany = _exportProvider.GetValidovanyDIC(oOrder);
                        var urciradu = _exportProvider.UrciRaduDokladu(oOrder, true, validovany);
                        await _exportProvider.ExportItem(oItem, oOrder, true, validovany, urciradu);
                        check = false;
                        Log.Information($"Objednavka {oOrder.OrderNumber} nemela placeny Item {oItem.Product.Idno2} v Heliosu - doposlano");
                    }
                    else
                    {
                        if (Convert.ToInt32(oItem.FreePieces) != item.Mnozstvi)
                        {
                            check = false;
                            Log.Error($"Objednavka {oOrder.OrderNumber} ma Item {item.RegCis} v Heliosu, ale ma spatny pocet kusu");
                        }
                    }
                }

                #endregion

                if (check)
                {
                    // Action ids are compared after upper-casing both sides, so the comparison
                    // ignores case.
                    _orderService.PerformAction(oOrder.AvailableActions.FirstOrDefault(x => x.Id.ToUpperInvariant() == ValidOrderTransitionId.ToString().ToUpperInvariant()).Id, oOrder, true);
                    Log.Information("Objednavka " + oOrder.OrderNumber + " ma vsechny Itemy v poradku - posuneme do Objednano");
                }
            }
            Log.Information("Kontrola integrity objednavek z Heliosu se zdarila.");
        }
    }
}
