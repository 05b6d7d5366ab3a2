using Welvolor.Notification;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ;

/// <summary>
/// Base for Czech distributor exports; discounted orders can be stock-checked before sending and
/// either failed or reduced to the items in stock.
/// </summary>
public abstract class CzechBaseProvider : BaseExportProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CzechBaseProvider));

    protected bool _bulkSend;

    protected abstract IEnumerable<OrderResult> Send(TransferOrderDto order);

    public bool StoreExactData => false;

    /// <summary>
    /// Check stock for orders with discount before sending request to the distributor
    /// </summary>
    public bool CheckStockBeforeSendingDiscount
    {
        get;
        protected set;
    }

    /// <summary>
    /// Treat the order as available when its stock is unknown
    /// </summary>
    public bool IgnoreUnknownStock
    {
        get;
        protected set;
    }

    /// <summary>
    /// Check stock for orders with discount
    /// </summary>
    public bool CheckStockForOrder
    {
        get;
        protected set;
    }
    
    /// <summary>
    /// Send the available items when some items of the order are out of stock
    /// </summary>
    protected bool CheckStockForProduct
    {
        get;
        set;
    }

  
    private static void UpdateDiscountCodeOnItems(TransferOrderDto order, string discountActionCode)
    {
        foreach (TransferOrderItemDto orderItem in order.Items)
        {
            if (orderItem.DistributorActionCode != discountActionCode)
            {
                orderItem.DistributorActionCode = discountActionCode;
            }
        }
    }

    protected virtual IEnumerable<OrderResult> BulkSend(List<TransferOrderDto> orders)
    {
        throw new NotificationException();
    }

    public override void Export(List<TransferOrderDto> orders)
    {
        try
        {
            // Orders failing the distributor institution code check are dropped here and never
            // reach stock checks or sending.
            var sendOrders = orders.Where(FailUnknownDistributorInstitutionCode).ToList();

            //not checking stock -> let's split orders now to save some lives
            if (!CheckStockForOrder)
            {
                // Without a per-order stock check the orders are split up front, so the loop below
                // gets orders that are already split.
                sendOrders = sendOrders.SelectMany(o => SplitOrderByProductDiscount(o, DefaultDiscount)).ToList();
            }

            var sentOrders = new List<TransferOrderDto>();
            foreach (TransferOrderDto origOrder in sendOrders)
            {
                var order = origOrder;
                // Check stock before confirm with discount code
                if (CheckStockForOrder || CheckStockBeforeSendingDiscount)
                {
                    // Only discounted orders are stock-checked; orders on the default discount go
                    // straight to splitting.
                    if (GetDiscountCode(origOrder) != DefaultDiscount)
                    {
                        if (!IsAvailableStock(origOrder, out var availableItems))
                        {
                            // An order is failed whole when partial sending is off or nothing is
                            // in stock; with partial sending on, only the missing items stay on
                            // the failed original.
                            if (!CheckStockForProduct || !availableItems.Any())
                            {
                                OrderHandler.PerformAction(origOrder, ExportAction.FailedOrder, ExportAction.None, "Nízká skladová zásoba");
                                continue;
                            }

                            // For example, 5 items with 3 in stock logs 2 failed and 3 processed.
                            Log.Information("Fail {Unavailable} products, processing {Remaining} items", origOrder.Items.Count - availableItems.Count, availableItems.Count);
                            // Create child order with available items and move them there
                            order = OrderHelper.CreateEmptyChildOrder(origOrder);
                            order.Items = availableItems;

                            // Remove items from original order so they do not send twice
                            foreach (TransferOrderItemDto item in availableItems)
                            {
                                // Removing by reference works because availableItems holds the
                                // same item objects taken from origOrder.Items.
                                origOrder.Items.Remove(item);
                            }

                            // Fail original order
                            OrderHandler.PerformAction(origOrder, ExportAction.FailedOrder, ExportAction.None, "Nízká skladová zásoba");
                        }
                    }
                }
                // Split it for each product with discount
                var childs = SplitOrderByProductDiscount(order, DefaultDiscount).ToList();
                foreach (TransferOrderDto child in childs)
                {
                    // Every item in a child gets the child's discount code, so the distributor
                    // sees one code per sent order.
                    UpdateDiscountCodeOnItems(child, GetDiscountCode(child));
                    IEnumerable<OrderResult> results = Send(child);
                    HandleResults(results);
                }

                // Collected for bulk sending; when _bulkSend is set, each child has already gone
                // through Send above as well.
                sentOrders.AddRange(childs);
            }

            if (_bulkSend)
            {
                IEnumerable<OrderResult> bulkResults = BulkSend(sentOrders);
                HandleResults(bulkResults);
            }
        }
        catch (Exception e)
        {
            // One failing order stops the rest of the batch; the exception is only logged and no
            // order is marked as errored here.
            Log.Error(e, e.Message);
        }
    }

    /// <summary>
    /// Check order items against available stock
    /// </summary>
    /// <param name="order">Dobjednavka na kontrolu</param>
    /// <param name="availableItems">Items with enough stock</param>
    /// <returns>true when all items are available; IgnoreUnknownStock when stock is unknown; false otherwise</returns>
    protected bool IsAvailableStock(TransferOrderDto order, out List<TransferOrderItemDto> availableItems)
    {
        availableItems = new List<TransferOrderItemDto>();
        Dictionary<Guid, int> stock = GetStockForOrder(order);
        if (stock == null)
        {
            // Unknown stock (null) returns the IgnoreUnknownStock setting, and availableItems
            // stays empty.
            return IgnoreUnknownStock;
        }

        bool includeFreePieces = IncludeFreePieces(GetDiscountCode(order));
        bool success = true;

        foreach (TransferOrderItemDto item in order.Items)
        {
            // The loaded product's Id wins over ProductId when Product is set.
            var productId = item.Product?.Id ?? item.ProductId;
            if (!stock.ContainsKey(productId))
            {
                success = false;
                continue;
            }

            // Free pieces count against stock only when the order's discount code includes them,
            // e.g. 10 ordered plus 2 free needs stock of at least 12.
            if (stock[productId] >= item.Amount + (includeFreePieces ? item.FreePieces : decimal.Zero))
            {
                availableItems.Add(item);
            }
            else
            {
                success = false;
            }
        }

        return success;
    }
}
