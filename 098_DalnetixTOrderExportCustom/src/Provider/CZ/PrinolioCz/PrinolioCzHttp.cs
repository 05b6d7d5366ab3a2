/*
 * Connects the order-export framework to a supplier's HTTP web service for four jobs: looking up
 * stock per delivery place, reading warehouse stock levels, sending transfer orders and checking
 * their confirmations. Lookups combine the supplier's client, stock and catalogue lists with local
 * distributor and product enumeration tables, and the results are cached under one prefix (6 hours
 * for delivery places and stock mapping, 30 minutes for stock levels). Send and CheckStatus build
 * or request an order and pass the supplier's confirmation to HandleOrderConfirm, which turns it
 * into an OrderResult. Public synchronous members block on private async versions that pass
 * CancellationToken.None, and the CSV export methods write raw supplier lists to files.
 */
using System.Text;
using Dalnetix.Core.Dto;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;
using Product = Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier.Product;
using Dalnetix.TOrder.Service.Contract.Stock;
using System.Linq;
using Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz.WebService.HttpSupplier;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// Acts as a Czech order provider, a stock provider and a code-list provider; one web-service
/// client, created from the credentials, is shared by all calls.
/// </summary>
public class PrinolioCzHttp : CzechBaseProvider, IStockProvider, ICodeListProvider
{
    /// <summary>
    /// Shared start of every cache key this class uses, so its three cache entries do not collide
    /// with other providers.
    /// </summary>
    private const string CachePrefix = "PrinolioCzHttpProvider";
    private static readonly ILogger Log = Serilog.Log.ForContext<PrinolioCzHttp>();

    private readonly IMaintainDistributorService _distributorService;
    /// <summary>
    /// Created once in the constructor and used for every supplier request; there is no other
    /// source of supplier data.
    /// </summary>
    private readonly HttpSupplierWS _wsClient;

    /// <summary>
    /// Copied into the Test flag of each sent order header.
    /// </summary>
    public bool IsTest { get; set; }

    public PrinolioCzHttp(string username, string password, IMaintainDistributorService distributorService)
    {
        _distributorService = distributorService;
        _wsClient = new HttpSupplierWS(username, password);
    }

    /// <summary>
    /// Logs request and response at Debug level with destructuring, so whole object graphs are
    /// captured; every supplier call below goes through it.
    /// </summary>
    private static void LogCall(string method, object request, object response)
    {
        Log.ForContext("Request", request, true)
            .ForContext("Response", response, true)
            .Debug("Prinolio {Method} call", method);
    }

    /// <summary>
    /// Delivery places of all clients, flattened into one list; used by GetStockDistributorId to
    /// map delivery places to warehouses.
    /// </summary>
    private async Task<List<DeliveryPlace>> GetDeliveryPlaces(CancellationToken ct)
    {
        var deliveryPlaces = CacheService.Get<List<DeliveryPlace>>(CachePrefix + "_DeliveryPlaces");
        if (deliveryPlaces == null)
        {
            // -1 is passed as the client id, and the same value is recorded in the log.
            var clients = await _wsClient.GetClientListAsync(-1, ct);
            LogCall("GetClientList", new { ClientId = -1 }, clients);

            // Clients without delivery places and null entries are dropped, so the cached list
            // holds only real places.
            deliveryPlaces = clients.Where(c => c.DeliveryPlaces != null).SelectMany(c => c.DeliveryPlaces)
                .Where(p => p != null).ToList();
            CacheService.Add(deliveryPlaces, CachePrefix + "_DeliveryPlaces", DateTimeOffset.Now.AddHours(6));
        }

        return deliveryPlaces;
    }

    public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
    {
        return GetStockDistributorId(distributorId, institutionId, distributorInstitutionCode, templateId, CancellationToken.None).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Resolves a delivery place code to the local distributor (warehouse) that supplies it; the
    /// other parameters are not used here.
    /// </summary>
    private async Task<Guid?> GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId, CancellationToken ct)
    {
        // A null code returns null right away, before the cache or the service is touched.
        if (distributorInstitutionCode == null)
        {
            Log.Information("Can't find distribution center without institution code");
            return null;
        }

        // Cached map from delivery place code to distributor id; on a miss it is rebuilt from
        // delivery places and the stock list.
        var customerStocks = CacheService.Get<Dictionary<string, Guid>>(CachePrefix + "_CustomerStocks");
        if (customerStocks == null)
        {
            var clients = await GetDeliveryPlaces(ct);

            var stocks = await _wsClient.GetStockListAsync(ct);
            LogCall("GetStockList", null, stocks);

            // Maps each supplier stock code (as a string) to the distributor id of the stock that
            // actually supplies it.
            var stockMapping = new Dictionary<string, Guid>(stocks.Count);
            foreach (var stock in stocks)
            {
                // A supply stock supplies itself; any other stock is mapped through its
                // SupplyStoreCode, and a stock with neither is skipped. Example: stock 20 with
                // SupplyStoreCode 10 takes the warehouse named by stock 10.
                int supplyCode;
                if (stock.SupplyStock)
                {
                    supplyCode = stock.StockCode;
                }
                else if (stock.SupplyStoreCode != null)
                {
                    supplyCode = stock.SupplyStoreCode.Value;
                }
                else
                {
                    continue;
                }

                // The warehouse key comes from the name of the supplying stock, not the stock
                // itself; First throws if no stock in the list has that code.
                var warehouseKey = GetWarehouseKey(stocks.First(s => s.StockCode == supplyCode).StockName);
                // Stocks whose name maps to no key, or whose key has no distributor in the
                // enumeration table, are left out of the mapping.
                var warehouseId = AbstractEnumerationTable<Distributors, DistributorDto>.ET.FindByKey(warehouseKey)?.Id;
                if (warehouseId != null)
                {
                    // Add throws if the stock list repeats a stock code.
                    stockMapping.Add(stock.StockCode.ToString(), warehouseId.Value);
                }
            }
            
            // Only places with a code and a null or true Status are kept, joined on their
            // distributor stock code; Distinct removes repeated place/warehouse pairs, while one
            // place mapped to two different warehouses makes ToDictionary throw.
            customerStocks = clients.Where(p => p.DeliveryPlaceCode != null && (p.Status == null || p.Status.Value))
                .Join(stockMapping, p => p.DistributorStockCode, m => m.Key, (p, m) => new { Client = p, Stock = m })
                .Select(x => new {x.Client.DeliveryPlaceCode, x.Stock.Value}).Distinct().ToDictionary(x=>x.DeliveryPlaceCode, x=>x.Value);
            CacheService.Add(customerStocks, CachePrefix + "_CustomerStocks", DateTimeOffset.Now.AddHours(6));
        }

        // An unknown delivery place code gives null rather than an error.
        if (!customerStocks.TryGetValue(distributorInstitutionCode, out var res))
        {
            return null;
        }
        else
        {
            return res;
        }
    }

    public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
    {
        return GetStockInfo(distributorId, date, distributorInstitutionCode, noCache, templateId, institutionId, billToInstitutionId, FSMTypeKey, backupDistributorId, CancellationToken.None).GetAwaiter().GetResult();
    } 
    /// <summary>
    /// Builds stock levels per distributor from the supplier catalogue and the actual stock of each
    /// supply warehouse; noCache skips the cache read but the fresh result is still cached.
    /// </summary>
    private async Task<List<StockInfoDto>> GetStockInfo(Guid? distributorId, DateTime? date, string distributorInstitutionCode, bool noCache, Guid? templateId, Guid? institutionId, Guid? billToInstitutionId, string FSMTypeKey, Guid? backupDistributorId, CancellationToken ct)
    {
        var res = noCache ? null : CacheService.Get<Dictionary<Guid, List<StockInfoDto>>>(CachePrefix + "_StockInfo");
        if (res == null)
        {
            // Local distributors, matched later by key against the warehouse key of each supplier
            // stock.
            var distributors = _distributorService.GetAllDistributors();
            res = new Dictionary<Guid, List<StockInfoDto>>();
            // Supplier product code to local product id; catalogue items without a unique match
            // are not included, so their stock is dropped.
            var productMapping = new Dictionary<string, Guid>();
            var prinolioProducts = await _wsClient.GetKatalogAsync(ct);
            LogCall("GetKatalog", null, prinolioProducts);
            foreach (var prinolioProduct in prinolioProducts.Where(pp => pp.PDKCode != null))
            {
                // Leading zeros are removed before comparing to the local Ean, e.g. PDK "0012345"
                // matches Ean "12345".
                var pdk = prinolioProduct.PDKCode.TrimStart('0');
                var matchingProducts = AbstractEnumerationTable<Dalnetix.Product.Service.Contract.ET.Products, Dalnetix.Product.Service.Contract.Dto.ProductDto>.ET.Where(p => p.Ean == pdk).ToList();
                if (matchingProducts.Any())
                {
                    // One Ean match is taken directly; several matches are narrowed by SUKL code,
                    // also compared without leading zeros.
                    if (matchingProducts.Count == 1)
                    {
                        // Add throws if the catalogue repeats a product code.
                        productMapping.Add(prinolioProduct.ProductCode, matchingProducts[0].Id);
                    }
                    else
                    {
                        // Take(2) is enough to tell one match from several; an empty SUKL code
                        // yields no candidates, so the product is only logged.
                        var jointMatchedProducts = string.IsNullOrEmpty(prinolioProduct.SuklCode) ? new List<Dalnetix.Product.Service.Contract.Dto.ProductDto>() : 
                            matchingProducts.Where(p => p.Sukl?.TrimStart('0') == prinolioProduct.SuklCode.TrimStart('0')).Take(2).ToList();
                        if (jointMatchedProducts.Count == 1)
                        {
                            productMapping.Add(prinolioProduct.ProductCode, jointMatchedProducts[0].Id);
                        }
                        else
                        {
                            Log.Information("Unable to match Prinolio product code: '{Code}' by PDK nor SUKL", prinolioProduct.ProductCode);
                        }
                    }
                }
            }
            var stocks = await _wsClient.GetStockListAsync(ct);
            LogCall("GetStockList", null, stocks);
            // Only supply stocks are read; stocks with an unknown name or no local distributor for
            // their key are skipped.
            foreach (var stock in stocks.Where(s => s.SupplyStock))
            {
                var warehouseKey = GetWarehouseKey(stock.StockName);
                if (warehouseKey == null)
                {
                    continue;
                }

                var distr = distributors.FirstOrDefault(d => d.Key == warehouseKey);
                if (distr == null)
                {
                    continue;
                }

                // One supplier call per matched warehouse, made one after another.
                var actStock = await _wsClient.GetActualStockAsync(stock.StockCode, ct);
                LogCall("GetActualStock", new { stock.StockCode }, actStock);
                // Keys the list by distributor id, so two stocks that map to the same distributor
                // make Add throw; quantities are cast to int and stamped with the current time as
                // UTC.
                res.Add(distr.Id, actStock.Products.Where(p => productMapping.ContainsKey(p.ProductCode)).Select(p => new StockInfoDto
                {
                    Stock = (int)p.Quantity,
                    ProductId = productMapping[p.ProductCode],
                    DistributorId = distr.Id,
                    Date = DateTime.Now.ToUtc()
                }).ToList());
            }

            CacheService.Add(res, CachePrefix + "_StockInfo", DateTimeOffset.Now.AddMinutes(30));
        }

        // With a distributor id, returns that distributor's list or null if it has none; without
        // one, returns all lists flattened into one.
        return distributorId.HasValue ? (res.TryGetValue(distributorId.Value, out var list) ? list : null) : res.SelectMany(s => s.Value).ToList();
    }

    /// <summary>
    /// No special offer code is sent for this supplier.
    /// </summary>
    protected override string GetSpecialOfferCode(TransferOrderDto order)
    {
        return null;
    }

    /// <summary>
    /// Builds and sends one order, then handles the confirmation; validation failures return a
    /// Failed result before anything is sent.
    /// </summary>
    private async Task<OrderResult> Export(TransferOrderDto order, CancellationToken ct)
    {
        var discountCode = GetDiscountCode(order);
        long discountLong = 0;
        // A present discount code must parse as a long; an empty or blank code leaves discountLong
        // at 0.
        if (!string.IsNullOrWhiteSpace(discountCode) && !long.TryParse(discountCode, out discountLong))
        {
            return new OrderResult(order, OrderResultStatus.Failed, "Transferový kód {0} není číslo", discountCode);
        }

        // A new distributor order number is taken from the order service and stored on the order;
        // a missing DistributorId is passed as Guid.Empty.
        order.DistributorOrderNumber =
            OrderService.GetNextDistributorOrderNumber(order.DistributorId ?? Guid.Empty);
        // The delivery place is the order's distributor institution code; the delivery date falls
        // back to today when no shipping date is set, and a discount value of 0 is sent as no
        // TransferID.
        var orderHeader = new OrderHeader()
        {
            OrderNumber = order.DistributorOrderNumber,
            ClientCode = string.Empty,
            DeliveryPlaceCode = order.DistribInstCode,
            CreateDate = DateOnly.FromDateTime(order.Date),
            RequiredDeliveryDate = DateOnly.FromDateTime(order.ShippingDate ?? DateTime.Today),
            SourceOrderNumber = order.Id.ToString(),

            Type = "5",
            Test = IsTest,
            TransferRepre = order.OwnerName,
            TransferID = discountLong == 0 ? null : discountLong
        };

        var items = new List<OrderItem>();
        // Decides from the discount code whether free pieces are added to each item quantity.
        var includeFreePieces = IncludeFreePieces(discountCode);

        for (int i = 0; i < order.Items.Count; i++)
        {
            // One item without an Ean rejects the whole order, so nothing is sent.
            if (string.IsNullOrWhiteSpace(order.Items[i].Product.Ean))
            {
                return new OrderResult(order, OrderResultStatus.Failed, "Produkt {0} nemá vyplněn PDK kód, objednávka zamítnuta", order.Items[i].Product.Name);
            }

            // Line numbers start at 0; the Ean is left-padded to seven digits, e.g. "12345"
            // becomes "0012345", the same form HandleOrderConfirm matches item codes against.
            var item = new OrderItem
            {
                LineNumber = i,
                CodeType = 3,
                Code = order.Items[i].Product.Ean.PadLeft(7, '0'),
                Quantity = order.Items[i].Amount + (includeFreePieces ? order.Items[i].FreePieces : 0)
            };
            items.Add(item);
        }

        var orderRequest = new Order
        {
            Header = orderHeader,
            Items = items
        };

        var orderConfirm = await _wsClient.SendOrderAsync(orderRequest, ct);
        LogCall("SendOrder", orderRequest, orderConfirm);
        // A null confirmation is reported as a failed order.
        if (orderConfirm == null)
        {
            return new OrderResult(order, OrderResultStatus.Failed, "Chyba odpovědi serveru", false);
        }

        // When the confirmed number differs from order.OrderNumber, the confirmed number is
        // written to the order and saved through ModifyOrder, and the returned order is used for
        // the result.
        if (order.OrderNumber != orderConfirm.Header.DistributorOrderNumber)
        {
            Log.Information("Order number has changed from: {0} to {1} for id: '{2}'", order.OrderNumber,
                orderConfirm.Header.DistributorOrderNumber, order.Id);
            order.DistributorOrderNumber = orderConfirm.Header.DistributorOrderNumber;
            order = OrderService.ModifyOrder(order.Id, orderConfirm.Header.DistributorOrderNumber);
        }
        
        return HandleOrderConfirm(orderConfirm, order);
    }

    public override void CheckStatus(List<TransferOrderDto> orders)
    {
        CheckStatus(orders, CancellationToken.None).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Asks the supplier for the confirmation of each order, identified by distributor order
    /// number, delivery place and order date.
    /// </summary>
    private async Task CheckStatus(List<TransferOrderDto> orders, CancellationToken ct)
    {
        foreach (var order in orders)
        {
            // Errors are caught per order, so one failing order is logged and the rest are still
            // checked.
            try
            {
                var dc = new DemandConfirmation()
                {
                    DistributorOrderNumber = order.DistributorOrderNumber,
                    DeliveryPlaceCode = order.DistribInstCode,
                    OrderDate = DateOnly.FromDateTime(order.Date)
                };
                var confirm = await _wsClient.GetOrderConfirmAsync(dc, ct);

                LogCall("GetOrderConfirm", dc, confirm);
                // Orders without a confirmation header yet are skipped and checked again on a
                // later call.
                if (confirm?.Header == null)
                {
                    continue;
                }

                var res = HandleOrderConfirm(confirm, order);
                // Results go to the base class handler here, while Send returns its result to the
                // caller instead.
                HandleResult(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to check status");
            }
        }
    }

    /// <summary>
    /// Maps the exact warehouse name used by the supplier to a local distributor key; any other
    /// name gives null.
    /// </summary>
    private static string GetWarehouseKey(string name)
    {
        return name switch
        {
            "PRINOLIO, a.s. Prostějov" => "PRINOLIO_PROSTEJOV", 
            "PRINOLIO, a.s. Ostrava" => "PRINOLIO_OSTRAVA",
            "PRINOLIO, a.s. Brandýsek" => "PRINOLIO_BRANDYSEK",
            "PRINOLIO, a.s. Plzeň" => "PRINOLIO_PLZEN",
            "PRINOLIO, a.s. Hradec Králové" => "PRINOLIO_HRADECKRALOVE",
            "PRINOLIO, a.s. Brno" => "PRINOLIO_BRNO",
            "PRINOLIO, a.s. Tábor" => "PRINOLIO_TABOR",
            _ => null
        };
    }

    /// <summary>
    /// Writes the supplier catalogue to a semicolon-separated UTF-8 file, replacing any existing
    /// file; values are written as received.
    /// </summary>
    public async Task ExportProducts(string filename, CancellationToken ct)
    {
        var products = await _wsClient.GetKatalogAsync(ct).ConfigureAwait(false);
        LogCall("GetKatalog", null, products);

        await using var sw = new StreamWriter(filename, false, Encoding.UTF8);
        await sw.WriteLineAsync("Name;Code;APA;EAN;PDK;SUKL;ZP");
        foreach (var product in products)
        {
            await sw.WriteLineAsync($"{product.ProductName};{product.ProductCode};{product.APACode};{product.EANCode};{product.PDKCode};{product.SuklCode};{product.ZPCode}");
        }
    }
    
    /// <summary>
    /// One row per delivery place, or one row with client columns only when the client has no
    /// delivery places; dates are written as yyyyMMdd.
    /// </summary>
    public async Task ExportCustomers(string filename, CancellationToken ct)
    {
        var clients = await _wsClient.GetClientListAsync(-1, ct).ConfigureAwait(false);
        LogCall("GetClientList", new { ClientId = -1 }, clients);

        await using var sw = new StreamWriter(filename, false, Encoding.UTF8);
        await sw.WriteLineAsync("ObchodniJmeno;ICO;Ulice;Obec;PSC;DatumEditace;Status;DeliveryPlaceName;PlaceCode;StockCode;PlaceUlice;PlaceObec;PlacePSC;PlaceDatumEditace;PlaceStatus");
        foreach (var client in clients)
        {
            if (client.DeliveryPlaces == null || !client.DeliveryPlaces.Any())
            {
                await sw.WriteLineAsync($"{client.ObchodniJmeno};{client.ICO};{client.Ulice};{client.Obec};{client.PSC};{client.DatumEditace:yyyyMMdd};{client.Status}");
                continue;
            }
            foreach (var @delivery in client.DeliveryPlaces)
            {
                await sw.WriteLineAsync($"{client.ObchodniJmeno};{client.ICO};{client.Ulice};{client.Obec};{client.PSC};{client.DatumEditace:yyyyMMdd};{client.Status};{delivery.Nazev};{delivery.DeliveryPlaceCode};{delivery.DistributorStockCode};{delivery.Ulice};{delivery.Obec};{delivery.PSC};{delivery.DatumEditace:yyyyMMdd};{delivery.Status}");
            }
        }
    }

    /// <summary>
    /// Defect messages that count as missing stock; any other defect message marks the item as
    /// failed.
    /// </summary>
    private static readonly string[] MissingStockDefectMessages = ["Produkt není k dispozici", "Produkt není k dispozici na skladě v dostatečném množství"];
    /// <summary>
    /// Turns a supplier confirmation into an OrderResult by header status; unknown header statuses
    /// and unknown item codes throw ArgumentOutOfRangeException.
    /// </summary>
    private static OrderResult HandleOrderConfirm(OrderConfirmation orderConfirm, TransferOrderDto order)
    {
        Log.Information("Order Id: '{Id}' confirmation status: {Status}, note: {Note}", order.Id, orderConfirm.Header.Status,
            orderConfirm.Header.ConfirmationNote);
        switch (orderConfirm.Header.Status)
        {
            // Status "1" closes the order, adding an item result only for items with a status or
            // with a confirmed quantity different from the ordered one.
            case "1":
                var itemConfirm = new List<ItemResult>();
                foreach (var item in orderConfirm.Items)
                {
                    if (string.IsNullOrEmpty(item.Status) && item.Quantity == item.ConfirmedQuantity)
                    {
                        continue;
                    }
                    
                    Log.Information("Order Id: '{Id}' item Id: {ItemId} confirmation status: {Status}, note: {Note}",
                        order.Id, item.Code, item.Status, item.DefectMessage);

                    // The item code is matched against local Eans padded to seven digits, the same
                    // form used when sending.
                    var product = AbstractEnumerationTable<Dalnetix.Product.Service.Contract.ET.Products, Dalnetix.Product.Service.Contract.Dto.ProductDto>.ET.FirstOrDefault(p => p.Ean != null && p.Ean.PadLeft(7, '0') == item.Code);
                    if (product == null)
                    {
                        throw new ArgumentOutOfRangeException("PrinolioCz neznámý kód produktu: " + item.Code);
                    }

                    // Example: 10 ordered and 7 confirmed gives a missing amount of 3.
                    var missingCount = (int)(item.Quantity - item.ConfirmedQuantity);
                    var res = new ItemResult
                    {
                        MissingAmount = missingCount,
                        Product = product,
                        Message = $"Nepotvrzené množství {missingCount}"
                    };

                    // An item with a status gets the defect message appended and is classed by
                    // that message.
                    if (!string.IsNullOrEmpty(item.Status))
                    {
                        res.Message += " z důvodu: " + item.DefectMessage;

                        res.Status = MissingStockDefectMessages.Contains(item.DefectMessage)
                            ? ItemResultStatus.MissingStock
                            : ItemResultStatus.Failed;
                    }
                    else
                    {
                        // Without a status, a quantity difference alone counts as missing stock.
                        res.Status = ItemResultStatus.MissingStock;
                    }

                    itemConfirm.Add(res);
                }

                var res2 = new OrderResult(order, OrderResultStatus.Closed, orderConfirm.Header.ConfirmationNote, false);
                res2.Items.AddRange(itemConfirm);
                return res2;
            // Statuses "2" and "3" fail the order, with the confirmation note appended when
            // present.
            case "2":
                return new OrderResult(order, OrderResultStatus.Failed, "Zablokovaný odběratel" + (string.IsNullOrWhiteSpace(orderConfirm.Header.ConfirmationNote) ? "" : " - " + orderConfirm.Header.ConfirmationNote), false);
            case "3":
                return new OrderResult(order, OrderResultStatus.Failed, "Neznámý odběratel" + (string.IsNullOrWhiteSpace(orderConfirm.Header.ConfirmationNote) ? "" : " - " + orderConfirm.Header.ConfirmationNote), false);
            // Status "100" gives an Unknown result rather than a failure.
            case "100":
                return new OrderResult(order, OrderResultStatus.Unknown, "Status 100 (opakujte objednávku)" + (string.IsNullOrWhiteSpace(orderConfirm.Header.ConfirmationNote) ? "" : " - " + orderConfirm.Header.ConfirmationNote), false);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected override IEnumerable<OrderResult> Send(TransferOrderDto order)
    {
        return Send(order, CancellationToken.None).GetAwaiter().GetResult();
    } 
    /// <summary>
    /// Any exception from Export becomes a single AppError result with the exception message, so
    /// the caller always receives exactly one result.
    /// </summary>
    private async Task<IEnumerable<OrderResult>> Send(TransferOrderDto order, CancellationToken ct)
    {
        OrderResult result;
        try
        {
            result = await Export(order, ct);
        }
        catch (Exception e)
        {
            Log.Error(e, "{Name}: Sending order failed", Name);
            result = new OrderResult(order, OrderResultStatus.AppError, "Chyba exportu: " + e.Message, false);
        }
        return [result];
    }
    
    /// <summary>
    /// Writes the supplier's campaign list to a semicolon-separated UTF-8 file, replacing any
    /// existing file; the call has no cancellation token.
    /// </summary>
    public async Task GetCampaignList(string filename)
    {
        var campaigns = await _wsClient.GetCampaignListAsync();
        LogCall("GetCampaignList", null, campaigns);
        
        await using var tw = new StreamWriter(filename, false, Encoding.UTF8);
        await tw.WriteLineAsync("TransferName;TransferID;SeparateDeliveryNote;SeparateDeliveryNoteSpecified;DateFrom;DateTo");
        foreach (var campaign in campaigns)
        {
            await tw.WriteLineAsync(
                $"{campaign.TransferName};{campaign.TransferID};{campaign.SeparateDeliveryNote};{campaign.DateFrom};{campaign.DateTo}");
        }
    }
}
