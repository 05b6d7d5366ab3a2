/*
 * Sends transfer orders to a distributor through subclasses and turns the returned results into
 * order actions through OrderHandler. Subclasses implement Export and CheckStatus and pass
 * OrderResult collections to HandleResults. HandleResults maps each status to one action, or, for
 * partial outcomes, splits the order item by item into child orders for missing-stock and other
 * items. Helpers log requests at Verbose level, wake a remote service by probing a URL, split an
 * order by discount code before export, and read stock when the subclass also implements
 * IStockProvider. OrderHandler must be set before results are handled or orders are split.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider
{
    public abstract class BaseExportProvider : IExportProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BaseExportProvider>();

        public string Name { get; protected set; }
        /// <summary>
        /// Takes effect only for a discount code that differs from DefaultDiscount; see
        /// IncludeFreePieces.
        /// </summary>
        public bool IncludeFreePiecesOnNonDefaultDiscount { get; set; }
        public string DefaultDiscount { get; protected set; }
        /// <summary>
        /// When true, SplitConfirmedOrder saves the remaining order and any child orders after
        /// their actions run, but only if at least one child was produced.
        /// </summary>
        public bool WorksWithFamily { get; set; }

        public IManageOrderService OrderService { get; set; }
        protected ICacheService CacheService { get; set; }
        protected GenericOrderHandler OrderHandler { get; set; }

        public abstract void Export(List<TransferOrderDto> orders);

        public abstract void CheckStatus(List<TransferOrderDto> orders);

        /// <summary>
        /// Attaches the request to the "request" log property. Strings go in as they are, and other
        /// objects are XML-serialized by their runtime type. A null request always logs a warning,
        /// whatever the level.
        /// </summary>
        protected void LogRequest(string msg, object request)
        {
            if (request == null)
            {
                Log.Warning("{Provider}: Sending null object", Name);
                return;
            }

            // Returning early here skips the serialization cost when Verbose output is off.
            if (!Log.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
                return;

            ILogger logger;

            if (request is string)
                logger = Log.ForContext("request", request);
            else
                try
                {
                    using (var stringWriter = new StringWriter())
                    {
                        var serializer = new System.Xml.Serialization.XmlSerializer(request.GetType());
                        serializer.Serialize(stringWriter, request);
                        logger = Log.ForContext("request", stringWriter);
                    }
                }
                catch (Exception e)
                {
                    // If XmlSerializer can't handle the type, only the payload is lost; the
                    // message is still logged without it.
                    Log.Warning(e, "Can't serialize order");
                    logger = Log;
                }

            logger.Verbose("{Provider}: {Message}", Name, msg);
        }

        /// <summary>
        /// Each result is handled on its own, so one exception is logged and the remaining results
        /// are still processed; a null collection is ignored.
        /// </summary>
        protected void HandleResults(IEnumerable<OrderResult> results)
        {
            if (results == null)
                return;

            foreach (var result in results)
                try
                {
                    HandleResult(result);
                }
                catch (Exception e)
                {
                    Log.Error(e, "{Provider}: handling result for order {OrderId} failed", Name, result?.Order?.Id);
                }
        }

        /// <summary>
        /// Unknown only appends a note to the result message and leaves the order untouched.
        /// Pending splits the order but keeps the remainder open. Exported, Failed and Confirmed
        /// pass the full message to one action. Closed with no items closes the order. Any other
        /// status, including Closed with items, goes through SplitConfirmedOrder and closes the
        /// remainder.
        /// </summary>
        protected virtual void HandleResult(OrderResult result)
        {
            if (result.Status == OrderResultStatus.Unknown)
            {
                result.Message = result.Message ?? string.Empty;
                Log.Warning("Unknown order status recieved for {OrderId}", result.Order == null ? "null" : result.Order.Id);
                result.Message += "Unknown order status recieved";
                return;
            }

            if (result.Status == OrderResultStatus.Pending)
            {
                SplitConfirmedOrder(result, true);
                return;
            }

            switch (result.Status)
            {
                case OrderResultStatus.Exported:
                    OrderHandler.PerformAction(result.Order, ExportAction.ExportToDistributor, result.GetFullMessage(), result.UseNote2);
                    break;
                case OrderResultStatus.Failed:
                    OrderHandler.PerformAction(result.Order, ExportAction.FailedOrder, result.GetFullMessage(), result.UseNote2);
                    break;
                case OrderResultStatus.Confirmed:
                    OrderHandler.PerformAction(result.Order, ExportAction.CheckDistributor, result.GetFullMessage(), result.UseNote2);
                    break;
                case OrderResultStatus.Closed when !result.Items.Any():
                    OrderHandler.PerformAction(result.Order, ExportAction.ToClosed, ExportAction.None);
                    break;
                default:
                    SplitConfirmedOrder(result);
                    break;
            }
        }

        /// <summary>
        /// Moves the portions listed in result.Items out of the original order into up to two new
        /// child orders: one for items with MissingStock status and one for all other item
        /// statuses. The remainder is closed unless onlyExport is set. The missing-stock child goes
        /// to CheckDistributor and the other to ExportToDistributor, each with the messages of its
        /// own result.
        /// </summary>
        protected virtual void SplitConfirmedOrder(OrderResult result, bool onlyExport = false)
        {
            var orderMissing = result.Order.CreateEmptyChildOrder();
            var orderComplete = result.Order.CreateEmptyChildOrder();
            var resultComplete = new OrderResult { Message = result.Message };
            var resultMissing = new OrderResult { Message = result.Message };
            // The free-piece rule is decided once, from the order's discount code, before any
            // items are removed.
            var includeFreePieces = IncludeFreePieces(GetDiscountCode(result.Order));
            foreach (var item in result.Items)
            {
                // Items are matched by product, so if the order holds the same product twice, only
                // the first matching item is split.
                var orderItem = result.Order.Items.FirstOrDefault(i => i.Product.Equals(item.Product));

                if (orderItem == null)
                {
                    Log.Error("Missing product {ProductId} not found", item.Product.Id);
                    continue;
                }

                // An item with nothing missing is only logged; it is still passed to SplitItem.
                if (item.MissingAmount == 0 
                    && item.MissingFreeAmount == 0)
                    Log.Warning(
                        "{Provider} created result for order {OrderId} with an empty item for product {ProductId}", Name, result.Order.Id, item.Product.Id);

                var newItem = orderItem.SplitItem(item, includeFreePieces);

                // The order item is dropped when SplitItem returned the item itself, so the whole
                // item moves to a child, or when it left no amount and no free pieces.
                if (newItem == orderItem || (orderItem.Amount == 0 && orderItem.FreePieces == 0))
                    result.Order.Items.Remove(orderItem);

                if (newItem != null)
                {
                    if (item.Status == ItemResultStatus.MissingStock)
                    {
                        orderMissing.Items.Add(newItem);
                        resultMissing.Items.Add(item);
                    }
                    else
                    {
                        orderComplete.Items.Add(newItem);
                        resultComplete.Items.Add(item);
                    }
                }
            }

            // Children that received no items are discarded, so no empty order gets an action.
            orderMissing = orderMissing.IsEmpty() ? null : orderMissing;
            orderComplete = orderComplete.IsEmpty() ? null : orderComplete;

            // If everything moved out, the original order is reused for one child instead of
            // keeping an empty parent. Missing-stock is preferred, then the complete part, and any
            // second child stays a new order. Example: if all three items are missing stock, the
            // original takes them, goes to CheckDistributor, and nothing is closed.
            if (result.Order.IsEmpty())
            {
                if (orderMissing != null)
                {
                    result.Order.Items = orderMissing.Items;
                    orderMissing = result.Order;
                }

                else if (orderComplete != null)
                {
                    result.Order.Items = orderComplete.Items;
                    orderComplete = result.Order;
                }

                else
                    throw new ApplicationException("Should not be all three parts empty");

                // A null result.Order means no remainder is left to close or save.
                result.Order = null;
            }

            Log.Information("Order splitted to success id '{0}', watchdog '{1}', failed '{2}'", result.Order?.Id,
                orderMissing?.Id, orderComplete?.Id);

            if (result.Order != null)
                OrderHandler.PerformAction(result.Order, onlyExport ? ExportAction.None : ExportAction.ToClosed,
                    ExportAction.None);
            if (orderMissing != null)
                OrderHandler.PerformAction(orderMissing, ExportAction.CheckDistributor, ExportAction.None,
                    resultMissing.GetFullMessage());
            if (orderComplete != null)
                OrderHandler.PerformAction(orderComplete, ExportAction.ExportToDistributor, ExportAction.None,
                    resultComplete.GetFullMessage());

            if (WorksWithFamily && (orderMissing != null || orderComplete != null))
            {
                if (result.Order != null)
                    OrderHandler.SaveOrder(result.Order, false);
                if (orderMissing != null)
                    OrderHandler.SaveOrder(orderMissing, false);
                if (orderComplete != null)
                    OrderHandler.SaveOrder(orderComplete, false);
            }
        }

        /// <summary>
        /// Makes up to five requests and returns true as soon as the service shows it is running.
        /// That is a successful response, a 401 or 405 status, a protocol violation or a trust
        /// failure. Other WebExceptions are logged and retried at once with no delay, and attempt
        /// numbers start at 0. After five failures it returns false.
        /// </summary>
        protected bool WakeUpServer(string url)
        {
            using var client = new WebClient();

            for (var i = 0; i < 5; ++i)
            {
                try
                {
                    client.DownloadString(url);
                    return true;
                }
                catch (WebException e)
                {
                    switch (e.Status)
                    {
                        case WebExceptionStatus.ProtocolError:
                            if (e.Response is HttpWebResponse response
                                && (response.StatusCode == HttpStatusCode.Unauthorized
                                    || response.StatusCode == HttpStatusCode.MethodNotAllowed))
                                return true; // service is awake, should respond with 401
                            break;
                        case WebExceptionStatus.ServerProtocolViolation:
                        case WebExceptionStatus.TrustFailure:
                            return true; // service is awake, response has wrong content
                    }

                    Log.Warning(e, "Attempt {No} to wake up service {Url} failed due to {Message}",
                            i, url, e.Message);
                }
            }

            Log.Error("Unable to wake up service {Url}. {No} attempts failed.", url, 5);
            return false;
        }

        /// <summary>
        /// Groups items by distributor action code, with blank codes counted as defaultDiscount, so
        /// each resulting order carries one discount. Groups keep the order of first appearance.
        /// Example: codes A, blank, B give three orders. The original keeps the A items, and clones
        /// get the defaultDiscount items and the B items. With only one group, the original is
        /// returned unchanged and unsaved.
        /// </summary>
        protected List<TransferOrderDto> SplitOrderByProductDiscount(TransferOrderDto order, string defaultDiscount)
        {
            try
            {
                var itemsChunks = order.Items
                    .GroupBy(i => string.IsNullOrWhiteSpace(i.DistributorActionCode) ? defaultDiscount :
                    i.DistributorActionCode)
                    .Select(g => g.ToList()).ToList();

                if (itemsChunks.Count == 1)
                    return new List<TransferOrderDto> { order };

                var splittedOrders = new List<TransferOrderDto>(itemsChunks.Count);

                for (var i = 0; i < itemsChunks.Count; i++)
                {
                    TransferOrderDto splittedOrder;
                    if (i == 0)
                    {
                        splittedOrder = order;
                    }
                    else
                    {
                        splittedOrder = GenericOrderHandler.Clone(order, false);
                        splittedOrder.Note = null;
                        // A clone of a child order gets the same parent as that child, not the
                        // child itself.
                        splittedOrder.ParentOrderId = order.ParentOrderId ?? order.Id;
                        splittedOrder.DistributorOrderNumber = null;
                    }

                    splittedOrder.Items = itemsChunks[i];
                    splittedOrders.Add(splittedOrder);
                }

                // Saving runs from the end so RemoveAt doesn't shift indexes still to be visited,
                // and a null from SaveOrder drops that part. A save error fails the original
                // order, but the loop goes on and the unsaved part stays in the list.
                for (var i = splittedOrders.Count - 1; i >= 0; i--)
                    try
                    {
                        splittedOrders[i] = OrderHandler.SaveOrder(splittedOrders[i], false);
                        if (splittedOrders[i] == null)
                            splittedOrders.RemoveAt(i);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "{0}: Saving splitted order failed with error {1}", Name, e.Message);
                        OrderHandler.PerformAction(order, ExportAction.FailedOrder, "Chyba exportu: " + e.Message, false);
                    }

                Log.Information("Order id: '{0}' splitted into {1} parts", order.Id, splittedOrders.Count);

                return splittedOrders;
            }
            catch (Exception e)
            {
                // Any earlier error fails the original order and returns an empty list, so the
                // caller exports nothing.
                Log.Error(e, "{0}: Splitting order failed with error {1}", Name, e.Message);
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, "Chyba exportu: " + e.Message, false);
                return new List<TransferOrderDto>();
            }
        }

        /// <summary>
        /// Returns true for a valid code. Otherwise it records the error message on the order
        /// through an ExportToDistributor action and returns false.
        /// </summary>
        protected bool FailUnknownDistributorInstitutionCode(TransferOrderDto order)
        {
            if (IsValidDistributorInstitutionCode(order, out var errMsg)) return true;
            OrderHandler.PerformAction(order, ExportAction.ExportToDistributor, errMsg, false);

            return false;
        }

        /// <summary>
        /// The base version accepts every order with no message; subclasses override it to
        /// validate.
        /// </summary>
        protected virtual bool IsValidDistributorInstitutionCode(TransferOrderDto order, out string errMsg)
        {
            errMsg = null;
            return true;
        }

        /// <summary>
        /// Returns stock per product id, or null when this provider isn't an IStockProvider, no
        /// stock distributor maps to the order, or no stock info comes back. Products without a
        /// stock entry get 0. order.DistributorId must have a value, since .Value throws otherwise.
        /// </summary>
        protected Dictionary<Guid, int> GetStockForOrder(TransferOrderDto order)
        {
            if (this is not IStockProvider stockProvider)
                return null;

            var distrId = stockProvider.GetStockDistributorId(order.DistributorId.Value, order.InstitutionId,
                order.DistribInstCode);
            if (!distrId.HasValue)
                return null;

            var stocks = stockProvider.GetStockInfo(distrId.Value, DateTime.Now, order.DistribInstCode, true);

            if (stocks == null)
                return null;

            // A product that appears in two items gets a single entry.
            var result = order.Items.Select(i => i.Product?.Id ?? i.ProductId).Distinct().ToDictionary(id => id, id => 0);

            // The keys are copied first so that assigning values doesn't interfere with the
            // enumeration.
            foreach (var productId in result.Keys.ToList())
            {
                var stock = stocks.FirstOrDefault(s => s.ProductId == productId);
                if (stock != null)
                    result[productId] = stock.Stock;
            }

            return result;
        }

        /// <summary>
        /// A null code counts as different from DefaultDiscount unless DefaultDiscount is null too.
        /// </summary>
        protected bool IncludeFreePieces(string discountCode)
            => IncludeFreePiecesOnNonDefaultDiscount && discountCode != DefaultDiscount;

        /// <summary>
        /// Takes the first non-blank action code among the items, or else DefaultDiscount. If that
        /// is blank too, it falls back to GetSpecialOfferCode, which may return null.
        /// </summary>
        protected string GetDiscountCode(TransferOrderDto order)
        {
            var discountCode = order.Items.Select(i => i.DistributorActionCode).FirstOrDefault(code => !string.IsNullOrWhiteSpace(code)) ?? DefaultDiscount;

            if (string.IsNullOrWhiteSpace(discountCode))
                discountCode = GetSpecialOfferCode(order);

            return discountCode;
        }

        /// <summary>
        /// Returns null and logs an error when the order lacks an FSM type or a distributor.
        /// Otherwise the service looks the code up by FSM type key and distributor id.
        /// </summary>
        protected virtual string GetSpecialOfferCode(TransferOrderDto order)
        {
            if (order.FSMType == null)
            {
                Log.Error("order.FsmTYPE empty");
                return null;
            }
            if (!order.DistributorId.HasValue)
            {
                Log.Error("order.distr empty");
                return null;
            }
            return OrderService.GetSpecialOfferCode(order.FSMType.Key, order.DistributorId.Value);
        }
    }
}
