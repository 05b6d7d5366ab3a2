/*
 * Connects the order-export pipeline to a supplier's SOAP web service. It sends transfer orders,
 * polls their confirmations, reports stock per distributor and writes code lists to
 * semicolon-separated files. Every remote call goes through CreateServiceClient, which builds a
 * client on one shared HTTPS binding using Url, Username and Password. Stock lookups chain
 * together: delivery places and the stock list are fetched, stock names become distributor keys
 * through GetWarehouseKey, and the resulting maps are cached in CacheService under keys built from
 * CachePrefix. Send wraps Export, which numbers the order, builds the request and passes the
 * response to HandleOrderConfirm; CheckStatus does the same for polled confirmations.
 */
using System.ServiceModel;
using Dalnetix.Cache.Service.Contract;
using System.Net.Http;
using Dalnetix.EnumerationTables;
using Dalnetix.Core;
using Dalnetix.Core.Values;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract.Result;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

public partial class PrinolioCz : CzechBaseProvider, IStockProvider, ICodeListProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<PrinolioCz>();
    /// <summary>
    /// Used only by GetStockInfo, to turn warehouse keys into distributor ids.
    /// </summary>
    protected IMaintainDistributorService DistributorService { get; set; }

    /// <summary>
    /// One binding shared by every client this class creates. Basic credentials travel over
    /// transport-level HTTPS. Message and buffer limits are raised to int.MaxValue so large
    /// responses such as the full catalogue or client list are not rejected. All four timeouts are
    /// five minutes.
    /// </summary>
    private static readonly BasicHttpsBinding Binding = new()
    {
        MaxBufferSize = int.MaxValue,
        MaxReceivedMessageSize = int.MaxValue,
        ReceiveTimeout = TimeSpan.FromMinutes(5),
        CloseTimeout = TimeSpan.FromMinutes(5),
        OpenTimeout = TimeSpan.FromMinutes(5),
        SendTimeout = TimeSpan.FromMinutes(5),
        Security =
        {
            Mode = BasicHttpsSecurityMode.Transport,
            Transport =
            {
                ClientCredentialType = HttpClientCredentialType.Basic,
            },
        },
    };

    /// <summary>
    /// Common prefix for every cache key in this class, so the delivery-place, customer-stock and
    /// stock-info entries stay apart from other providers' entries.
    /// </summary>
    private const string CachePrefix = ("PrinolioCzProvider");

    /// <summary>
    /// Returns every delivery place of every client, flattened into one list and cached for six
    /// hours. Clients with no DeliveryPlace array and null entries inside an array are dropped, so
    /// callers can use the items without null checks.
    /// </summary>
    private List<Get_ClientListResponseClientDeliveryPlace> GetDeliveryPlaces()
    {
        var cacheKey = $"{CachePrefix}_DeliveryPlaces";
        var deliveryPlaces = CacheService.Get<List<Get_ClientListResponseClientDeliveryPlace>>(cacheKey);

        if (deliveryPlaces == null)
        {
            using (var client = CreateServiceClient())
            {
                // Get_ClientList is called with -1, and the result is reduced to the delivery
                // places alone.
                deliveryPlaces = client.Get_ClientList(-1)
                    .Where(c => c.DeliveryPlace != null)
                    .SelectMany(c => c.DeliveryPlace)
                    .Where(p => p != null)
                    .ToList();
            }
            CacheService.Add(deliveryPlaces, cacheKey, DateTimeOffset.Now.AddHours(6));
        }

        return deliveryPlaces;
    }

    /// <summary>
    /// Maps a delivery-place code to the id of the distributor whose warehouse supplies it. A null
    /// code returns null at once. An unknown code, or one whose stock has no matching distributor,
    /// also returns null. The code-to-id dictionary is built once and cached for six hours, so
    /// later calls only do a dictionary lookup.
    /// </summary>
    public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
    {
        if (distributorInstitutionCode == null)
        {
            Log.Information("Can't find distribution center without institution code");
            return null;
        }

        var cacheKey = $"{CachePrefix}_CustomerStocks";
        var customerStocks = CacheService.Get<Dictionary<string, Guid>>(cacheKey);

        if (customerStocks == null)
        {
            var deliveryPlaces = GetDeliveryPlaces();

            Stocks stocks;

            using (var client = CreateServiceClient())
            {
                stocks = client.Get_StockList();
            }

            // Keyed by StockCode as a string, because the join below matches it against the
            // delivery place's DistibutorStockCode.
            var stockMap = new Dictionary<string, Guid>(stocks.StockList.Length);
            foreach (var stock in stocks.StockList)
            {
                int supplyCode;
                // A supply stock stands for itself. Any other stock borrows the code of the store
                // that supplies it and is skipped when that code is not specified. For example,
                // stock 12 supplied by store 3 is mapped to the distributor found from stock 3's
                // name.
                if (stock.SupplyStock)
                {
                    supplyCode = stock.StockCode;
                }
                else
                {
                    if (!stock.SupplyStoreCodeSpecified)
                    {
                        continue;
                    }
                    supplyCode = stock.SupplyStoreCode;
                }
                // First throws when no stock in the list carries the supply code, and the
                // exception leaves this method.
                var warehouseKey = GetWarehouseKey(stocks.StockList.First(s => s.StockCode == supplyCode).StockName);
                var id = AbstractEnumerationTable<Distributors, DistributorDto>.ET.FindByKey(warehouseKey)?.Id;
                if (id.HasValue)
                {
                    stockMap.Add(stock.StockCode.ToString(), id.Value);
                }
            }

            // Only places that have a code and are active, or carry no status at all, are kept.
            // Each is paired with the distributor of its stock. Distinct removes identical code/id
            // pairs. If one code still pairs with two different distributors, ToDictionary throws
            // and nothing is cached.
            customerStocks = deliveryPlaces.Where(p => p.DeliveryPlaceCode != null && (!p.StatusSpecified || p.Status)).Join(stockMap,
                p => p.DistibutorStockCode,
                m => m.Key,
                (p, m) => new
                {
                    p.DeliveryPlaceCode,
                    m.Value,
                }).Distinct().ToDictionary(x => x.DeliveryPlaceCode, x => x.Value);

            CacheService.Add(customerStocks, cacheKey, DateTimeOffset.Now.AddHours(6));
        }

        if (!customerStocks.TryGetValue(distributorInstitutionCode, out var stockId))
        {
            return null;
        }

        return stockId;
    }

    /// <summary>
    /// Returns stock levels for one distributor, or for all of them when distributorId is null. The
    /// full map is built per supply warehouse and cached for thirty minutes. noCache skips only the
    /// cache read; the freshly built map is still stored. An unknown distributorId yields null, not
    /// an empty list.
    /// </summary>
    public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
    {
        var cacheKey = $"{CachePrefix}_StockInfo";
        var data = noCache ? null : CacheService.Get<Dictionary<Guid, List<StockInfoDto>>>(cacheKey);

        if (data == null)
        {
            var distributors = DistributorService.GetAllDistributors();

            data = new Dictionary<Guid, List<StockInfoDto>>();
            using (var prinolioProductsClient = CreateServiceClient())
            {
                //mapovani produktu Prinolio <-> TOrder podle PDK
                var productMapping = new Dictionary<string, Guid>();
                foreach (var prinolioProduct in prinolioProductsClient.Get_katalog().Where(pp => pp.PDKCode != null))
                {
                    // Leading zeros are stripped because product Ean values are compared without
                    // them. Export pads them back, so "0012345" here matches Ean "12345".
                    var pdk = prinolioProduct.PDKCode.TrimStart('0');
                    var dbProducts = AbstractEnumerationTable<Products, ProductDto>.ET.Where(p => p.Ean == pdk).ToList();

                    if (dbProducts.Any())
                    {
                        // A single product with this code is taken directly. With several, the
                        // SUKL code breaks the tie, also ignoring leading zeros. Take(2) is enough
                        // to tell one match from many. An empty SUKL or zero or two matches leaves
                        // the product unmapped, so its stock is never reported.
                        if (dbProducts.Count == 1)
                        {
                            productMapping.Add(prinolioProduct.ProductCode, dbProducts[0].Id);
                            continue;
                        }
                        else
                        {
                            //zaznam s shodnym PDK a shodnym SUKL
                            var dbProductsByPdkAndSukl = string.IsNullOrEmpty(prinolioProduct.SuklCode)
                                ? new List<ProductDto>()
                                : dbProducts.Where(p => p.Sukl?.TrimStart('0') == prinolioProduct.SuklCode.TrimStart('0')).Take(2).ToList();

                            if (dbProductsByPdkAndSukl.Count == 1)
                            {
                                productMapping.Add(prinolioProduct.ProductCode, dbProductsByPdkAndSukl[0].Id);
                                continue;
                            }
                            else
                            {
                                Log.Information("Unable to match Prinolio product code: '{0}' by PDK nor SUKL", prinolioProduct.ProductCode);
                                continue;
                            }
                        }
                    }
                }
                // Only supply stocks are read. A stock whose name has no warehouse key, or whose
                // key has no distributor, is skipped.
                var rezervace = prinolioProductsClient.Get_StockList().StockList;


                //vsechny sklady Prinolio - zasoba u filiálek
                foreach (var r in rezervace.Where(s => s.SupplyStock))
                {
                    var key = GetWarehouseKey(r.StockName);
                    if (key == null) continue;

                    var distr = distributors.FirstOrDefault(d => d.Key == key);
                    if (distr == null) continue;

                    var actualStock = prinolioProductsClient.Get_Actual_Stock(r.StockCode);
                    // Only products that were mapped above are kept. If two supply stocks resolve
                    // to the same distributor, Add throws on the duplicate id and the whole build
                    // fails.
                    data.Add(distr.Id, actualStock.Products.Where(p => productMapping.ContainsKey(p.ProductCode))
                                                 .Select(p => new StockInfoDto
                                                                  {
                                                                          Stock = (int)p.Quantity,
                                                                          ProductId = productMapping[p.ProductCode],
                                                                          DistributorId = distr.Id,
                                                                          Date = DateTime.Now.ToUtc()
                                                                  })
                                                 .ToList()
                              );
                }
            }

            CacheService.Add(data, cacheKey, DateTimeOffset.Now.AddMinutes(30));
        }

        if (!distributorId.HasValue)
        {
            // skladova dostupnost pro vsechny distributory
            return data.SelectMany(s => s.Value).ToList();
        }

        if (!data.TryGetValue(distributorId.Value, out var stock))
        {
            return null;
        }

        return stock;
    }

    public string Url { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }


    /// <summary>
    /// The client is returned undisposed, so the caller owns it. A failed wake-up of the server is
    /// only logged; the client is returned anyway and the call that follows decides whether the
    /// server answers.
    /// </summary>
    private SupplierWSSoapClient CreateServiceClient()
    {
        var client = new SupplierWSSoapClient(Binding, new EndpointAddress(Url));
        client.ClientCredentials.UserName.UserName = Username;
        client.ClientCredentials.UserName.Password = Password;

        if (!WakeUpServer(Url))
        {
            Log.Warning("Can't wake up remote Prinolio server");
        }

        return client;
    }

    /// <summary>
    /// Copied into every order header's Test flag.
    /// </summary>
    public bool IsTest { get; set; }

    protected override string GetSpecialOfferCode(TransferOrderDto order)
    {
        return null;
    }

    /// <summary>
    /// Builds and sends one order and returns the confirmed result. The distributor order number is
    /// taken from OrderService before sending, with Guid.Empty when the order has no distributor.
    /// </summary>
    private OrderResult Export(TransferOrderDto order)
    {
        var client = CreateServiceClient();
        var specialDiscountNumber = GetDiscountCode(order);

        order.DistributorOrderNumber = OrderService.GetNextDistributorOrderNumber(order.DistributorId ?? Guid.Empty);

        order_header_type header = new order_header_type
                                   {
                                           OrderNumber = order.DistributorOrderNumber, ClientCode = string.Empty,
                                           DeliveryPlaceCode = order.DistribInstCode,
                                           CreateDate = order.Date,
                                           RequiredDeliveryDate = order.ShippingDate ?? DateTime.Today,
                                           SourceOrderNumber = order.Id.ToString(),
                                           Type = ordertype_type.Item5, Test = IsTest,
                                           TransferRepre = order.OwnerName, TransferID = specialDiscountNumber
                                   };
        // One item per order line, in the order's own sequence.
        order_item_type[] items = new order_item_type[order.Items.Count];

        var includeFreePieces = IncludeFreePieces(specialDiscountNumber);

        for (var i = 0; i < items.Length; i++)
        {
            // A product without a PDK/EAN code fails the whole order before anything is sent.
            if (string.IsNullOrWhiteSpace(order.Items[i].Product.Ean))
            {
                return new OrderResult(order, OrderResultStatus.Failed, "Produkt {0} nemá vyplněn PDK kód, objednávka zamítnuta", order.Items[i].Product.Name);
            }
            // LineNumber is the zero-based index and CodeType is fixed at 3. Free pieces are added
            // only when the discount code allows it: Amount 10 with 2 free pieces is sent as 12,
            // otherwise as 10.
            items[i] = new order_item_type
                       {
                               LineNumber = i, CodeType = 3, Code = order.Items[i].Product.Ean.PadLeft(7, '0'),
                               Quantity = order.Items[i].Amount + (includeFreePieces ? order.Items[i].FreePieces : 0)
                       };
        }

        var orderType = new order_type { Header = header, Items = items };
        LogRequest($"Sending order id: '{order.Id}' request content", orderType);

        var result = client.Send_Order(orderType);
        LogRequest($"Sending order id: '{order.Id}' response content", result);
        // A null response fails the order with its last argument set to false, the same value Send
        // uses for its failure result.
        if (result == null)
        {
            return new OrderResult(order, OrderResultStatus.Failed, "Chyba odpovědi serveru", false);
        }
        // When the number in the response differs from the order's OrderNumber, the new number is
        // saved through OrderService and the reloaded order is passed on, so the confirmation is
        // handled against it.
        if (order.OrderNumber != result.Header.DistributorOrderNumber)
        {
            Log.Information("Order number has changed from: {0} to {1} for id: '{2}'", order.OrderNumber, result.Header.DistributorOrderNumber, order.Id);
            order.DistributorOrderNumber = result.Header.DistributorOrderNumber;
            order = OrderService.ModifyOrder(order.Id, result.Header.DistributorOrderNumber);
        }

        return HandleOrderConfirm(result, order);
    }

    /// <summary>
    /// Polls each order's confirmation separately. An exception is logged and the loop moves on, so
    /// one failing order does not stop the rest. A response without a header means there is nothing
    /// to handle yet, and that order is skipped.
    /// </summary>
    public override void CheckStatus(List<TransferOrderDto> orders)
    {
        foreach (var order in orders)
        {
            try
            {
                order_confirm_type confirn;
                using (var client = CreateServiceClient())
                {
                    var request = new demand_confirmation_type
                                  {
                                          DistributorOrderNumber = order.DistributorOrderNumber,
                                          DeliveryPlaceCode = order.DistribInstCode,
                                          OrderDate = order.Date
                                  };

                    LogRequest($"Checking order id: '{order.Id}' state request", request);
                    confirn = client.Get_Order_Confirm(request);
                    LogRequest($"Checking order id: '{order.Id}' state response", confirn);
                }

                if (confirn?.Header == null)
                {
                    continue;
                }

                var result = HandleOrderConfirm(confirn, order);
                HandleResult(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
            }
        }
    }

    /// <summary>
    /// Writes the supplier catalogue as a UTF-8 file, overwriting it, with one header row and then
    /// one semicolon-separated row per product.
    /// </summary>
    public async Task ExportProducts(string filename, CancellationToken ct)
    {
        SupplierWSSoapClient client;
        product_type[] products;

        await using (client = CreateServiceClient())
        {
            products = client.Get_katalog();
        }


        await using var sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);
        await sw.WriteLineAsync("Name;Code;APA;EAN;PDK;SUKL;ZP");

        foreach (var p in products)
        {
            sw.WriteLine("{0};{1};{2};{3};{4};{5};{6}",
                         p.ProductName, p.ProductCode, p.APACode, p.EANCode, p.PDKCode, p.SuklCode, p.ZPCode);
        }
    }

    /// <summary>
    /// Writes one row per delivery place, repeating the client's columns on each row. A client with
    /// no places gets one row with only its own seven columns. Dates are written as yyyyMMdd.
    /// </summary>
    public async Task ExportCustomers(string filename, CancellationToken ct)
    {
        Get_ClientListResponseClient[] clients;

        SupplierWSSoapClient client;
        await using (client = CreateServiceClient())
        {
            clients = client.Get_ClientList(-1);
        }

        await using var sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);
        await sw.WriteLineAsync("ObchodniJmeno;ICO;Ulice;Obec;PSC;DatumEditace;Status;DeliveryPlaceName;PlaceCode;StockCode;PlaceUlice;PlaceObec;PlacePSC;PlaceDatumEditace;PlaceStatus");

        foreach (var c in clients)
        {
            if (c.DeliveryPlace == null || c.DeliveryPlace.Length == 0)
            {
                sw.WriteLine("{0};{1};{2};{3};{4};{5:yyyyMMdd};{6}",
                             c.ObchodniJmeno,
                             c.ICO,
                             c.Ulice,
                             c.Obec,
                             c.PSC,
                             c.DatumEditace,
                             c.Status);
                continue;
            }
            foreach (var p in c.DeliveryPlace)
            {
                sw.WriteLine("{0};{1};{2};{3};{4};{5:yyyyMMdd};{6};{7};{8};{9};{10};{11};{12};{13:yyyyMMdd};{14}",
                             c.ObchodniJmeno,
                             c.ICO,
                             c.Ulice,
                             c.Obec,
                             c.PSC,
                             c.DatumEditace,
                             c.Status,
                             p.Nazev,
                             p.DeliveryPlaceCode,
                             p.DistibutorStockCode,
                             p.Ulice,
                             p.Obec,
                             p.PSC,
                             p.DatumEditace,
                             p.Status);
            }
        }
    }

    /// <summary>
    /// Any exception from Export is caught and turned into a Failed result carrying the exception
    /// message, so the caller always gets exactly one result for the order.
    /// </summary>
    protected override IEnumerable<OrderResult> Send(TransferOrderDto order)
    {
        OrderResult result;

        try
        {
            result = Export(order);
        }
        catch (Exception ex)
        {
            Log.Error(ex, $"{Name}: Sending order failed with error " + ex.Message);
            result = new OrderResult(order, OrderResultStatus.Failed, "Chyba exportu: " + ex.Message, false);
        }

        return new[] { result };
    }


    /// <summary>
    /// Writes the campaign list to a UTF-8 file, overwriting it, with the six fields in the
    /// header's column order.
    /// </summary>
    public void GetCampaignList(string filename)
    {
        campaign_type[] data;
        using (var client = CreateServiceClient())
        {
            data = client.Get_Campaign_List();
        }

        using (TextWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
        {
            sw.WriteLine("TransferName;TransferID;SeparateDeliveryNote;SeparateDeliveryNoteSpecified;DateFrom;DateTo");
            foreach (var c in data)
            {
                sw.WriteLine("{0};{1};{2};{3};{4};{5}",
                             c.TransferName,
                             c.TransferID,
                             c.SeparateDeliveryNote,
                             c.SeparateDeliveryNoteSpecified,
                             c.DateFrom,
                             c.DateTo
                            );
            }
        }
    }

    /// <summary>
    /// Turns an exact warehouse name into the distributor key looked up in the distributor table.
    /// Any other name, including one with different spacing or accents, gives null, and callers
    /// treat that as a warehouse without a distributor.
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
            _ => null,
        };
    }
}
