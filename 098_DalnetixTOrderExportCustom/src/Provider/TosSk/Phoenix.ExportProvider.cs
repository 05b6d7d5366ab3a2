/*
 * Sends transfer orders to a remote ordering service through TosHttpClient, polls it for
 * confirmations, and turns its stock and client lists into CSV files and stock data for the rest
 * of the system. Export splits each order by product discount, builds an Order per part with
 * CreateOrder, sends it, and maps the reply through ParseResponse into an OrderResult that
 * HandleResult applies; CheckStatus reuses ParseResponse for later confirmations. Client lists,
 * the product catalogue, per-distributor stock and the dispensary-to-distributor map are kept in
 * the shared CacheService under fixed keys, so later calls reuse them until they expire.
 * MapBranchCodes turns the remote store codes into distributor ids for both stock lookups.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// CacheService, OrderService, OrderHandler, Name, DefaultDiscount, HandleResult and LogRequest
    /// are not declared in this class, so they come from BaseExportProvider.
    /// </summary>
    public class Phoenix : BaseExportProvider, ICodeListProvider, IStockProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<Phoenix>();

        /// <summary>
        /// Goes out as the Version field of every Order that CreateOrder builds.
        /// </summary>
        private const string Version = "1.0";

        private readonly IProductSearchService _productService;
        private readonly IDao<Common.Domain.Institution> _institutionDao;
        private readonly string _url;
        /// <summary>
        /// Prepended to the distributor order number both when an order is sent and when its
        /// confirmation is requested.
        /// </summary>
        private readonly string _orderNoPrefix;
        /// <summary>
        /// Built once from the constructor credentials and passed with every remote call.
        /// </summary>
        private readonly AuthenticationHeader _authenticationHeader;



        /// <summary>
        /// Only stores its arguments; no connection is opened here, because each operation creates
        /// its own proxy through CreateProxy.
        /// </summary>
        public Phoenix(IProductSearchService productService, ICacheService cacheService, IDao<Common.Domain.Institution> institutionDao, string url, string user, string password, string orderNoPrefix)
        {
            _productService = productService;
            _institutionDao = institutionDao;
            CacheService = cacheService;
            _url = url;
            _orderNoPrefix = orderNoPrefix;
            _authenticationHeader = new AuthenticationHeader{User = user, Password = password};
        }

        public override void Export(List<TransferOrderDto> orders)
        {
            // Splitting comes first, so each discount group becomes its own Order with its own
            // order number, and one input order can yield several exported orders.
            orders = orders.SelectMany(o => SplitOrderByProductDiscount(o, DefaultDiscount)).ToList();

            var proxy = CreateProxy();

            foreach (var order in orders)
            {
                // Orders are sent one at a time, blocking on each; ExportAsync handles every
                // failure itself, so one failing order does not stop the rest of the loop.
                ExportAsync(proxy, order).GetAwaiter().GetResult();
            }
        }

        private async Task ExportAsync(TosHttpClient proxy, TransferOrderDto orderDto)
        {
            // Counts distinct non-blank action codes: items with codes A, A and blank give one and
            // pass, while A and B give two and the order fails. This matters because CreateOrder
            // puts only one action code into the order number.
            if (orderDto.Items.Where(i => !string.IsNullOrWhiteSpace(i.DistributorActionCode)).Select(i => i.DistributorActionCode).Distinct().Count() > 1)
            {
                OrderHandler.PerformAction(orderDto, ExportAction.FailedOrder, "Vícenásobné kódy slevových akcí");
                return;
            }

            OrderResult result;
            try
            {
                // CreateOrder throws ProviderException when the pharmacy code or a product code is
                // missing; such errors fail only this order.
                var order = CreateOrder(orderDto);
                LogRequest($"Sending order id: '{orderDto.Id}' request content", order);

                var response = await proxy.MakeOrderAsync(_authenticationHeader, order);
                LogRequest($"Sending order id: '{orderDto.Id}' response content", response);

                result = ParseResponse(orderDto, response);
            }
            catch (ProviderException e)
            {
                OrderHandler.PerformAction(orderDto, ExportAction.FailedOrder, e.Message);
                return;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                OrderHandler.PerformAction(orderDto, ExportAction.StopOrdering, e.Message);
                return;
            }

            // Reached only after the request was sent and the response parsed; an Unknown result
            // is passed on here too, unlike in CheckStatus.
            HandleResult(result);
        }

        /// <summary>
        /// Asks the service for the confirmation of each order by its prefixed number and applies
        /// every result that is not Unknown, so a pending order is left unchanged.
        /// </summary>
        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            if (orders == null || !orders.Any())
            {
                return;
            }

            using var proxy = CreateProxy();

            foreach (var order in orders)
            {
                Log.Debug("{0}: Getting confirmation for order number: {1}", Name, order.DistributorOrderNumber);
                try
                {
                    // The query is built from prefix and number only, without the "##" action
                    // suffix that CreateOrder may add to OrderNumber.
                    var response = proxy.GetConfirmationAsync(_authenticationHeader, _orderNoPrefix + order.DistributorOrderNumber).GetAwaiter().GetResult();
                    LogRequest($"Checking order id: '{order.Id}' response content", response);

                    var result = ParseResponse(order, response);
                    if (result.Status != OrderResultStatus.Unknown)
                    {
                        HandleResult(result);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                    // An exception stops ordering for this order only; the loop moves on to the
                    // next order.
                    OrderHandler.PerformAction(order, ExportAction.StopOrdering);
                }
            }
        }

        /// <summary>
        /// Writes a semicolon-separated file with one row per stock item. If the service reports
        /// failure, the file holds just the fault code and description.
        /// </summary>
        public async Task ExportProducts(string filename, CancellationToken ct)
        {
            using var tos = CreateProxy();
            var resp = await tos.GetStockInfoAsync(_authenticationHeader);

            await using StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);

            if (!resp.Success)
            {
                sw.WriteLine("{0}: {1}", resp.FaultCode, resp.FaultDescription);
                return;
            }

            await sw.WriteLineAsync("ADC code;ThirdPartyCode;AA stock; AB stock; AJ stock");

            foreach (var i in resp.StocksPerItem)
            {
                // Each store column sums the quantities of every set whose id does not start with
                // '!': sets of 5, 2 and a '!' set of 3 in store AA give 7.
                var aa = i.StockPerStore.Where(s => (s.StoreId == "AA")).SelectMany(s => s.StockPerSet).Where(sps => !sps.SetId.StartsWith('!')).Sum(sps => sps.Quantity);
                var ab = i.StockPerStore.Where(s => (s.StoreId == "AB")).SelectMany(s => s.StockPerSet).Where(sps => !sps.SetId.StartsWith('!')).Sum(sps => sps.Quantity);
                var aj = i.StockPerStore.Where(s => (s.StoreId == "AJ")).SelectMany(s => s.StockPerSet).Where(sps => !sps.SetId.StartsWith('!')).Sum(sps => sps.Quantity);

                sw.WriteLine("{0};{1};{2};{3};{4}", i.ADCCode, i.ThirdPartyCode, aa, ab, aj);
            }
        }

        /// <summary>
        /// The cache key includes Name, so providers with different names keep separate client
        /// lists. A failed response returns null and caches nothing, so the next call asks the
        /// service again.
        /// </summary>
        private async Task<Client[]?> GetClientsAsync()
        {
            string cacheKey = Name + "_Phoenix_Clients";
            var clients = CacheService.Get<Client[]>(cacheKey);
            if (clients == null)
            {
                using var tos = CreateProxy();
                var resp = await tos.GetClientsAsync(_authenticationHeader);

                if (!resp.Success)
                {
                    return null;
                }

                clients = resp.Clients;
                CacheService.Add(clients, cacheKey);
            }

            return clients;
        }

        /// <summary>
        /// Writes one row per dispensary, repeating the client columns on each row; a client with
        /// no dispensaries produces no row, and the Dispensaries column holds the count of its
        /// dispensaries.
        /// </summary>
        public async Task ExportCustomers(string filename, CancellationToken ct)
        {
            var clients = await GetClientsAsync();

            await using StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);

            if (clients == null)
            {
                await sw.WriteLineAsync("Can't get list of clients");
                return;
            }

            await sw.WriteLineAsync("Id;Name;Type;Web;ICO;ICDPH;DIC;BankAccount;Dispensaries;Address;City;PostalCode;Phone;Fax;Email;IsActive;DispensaryId;DispensaryName;DispensaryType;DispensaryAddress;DispensaryCity;DispensaryPostalCode;DispensaryPhone;DispensaryFax;DispensaryEmail;DispensaryBranchCode;DispensaryIsActive");

            foreach (var client in clients)
            {
                foreach (var d in client.Dispensaries)
                {
                    sw.WriteLine("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14};{15};{16};{17};{18};{19};{20};{21};{22};{23};{24};{25};{26}",
                        client.Id, client.Name, client.Type, client.Web, client.ICO, client.ICDPH, client.DIC, client.BankAccount, client.Dispensaries.Length, client.Address, client.City, client.PostalCode, client.Phone, client.Fax, client.Email, client.IsActive,
                        d.Id, d.Name, d.Type, d.Address, d.City, d.PostalCode, d.Phone, d.Fax, d.Email, d.BranchCode, d.IsActive);
                }
            }
        }

        /// <summary>
        /// Each call returns a new client for the configured URL; callers that use it in a using
        /// statement dispose it when done.
        /// </summary>
        private TosHttpClient CreateProxy()
        {
            return new TosHttpClient(_url);
        }

        /// <summary>
        /// Checks are made in a fixed order: transport failure, then a missing or still-pending
        /// confirmation, then an order-level fault, and only after that the per-line quantities.
        /// </summary>
        private OrderResult ParseResponse(TransferOrderDto order, OrderResponse response)
        {
            OrderResult result = new OrderResult
            {
                Order = order
            };

            // A failed call yields a Failed result whose message is the translated
            // FaultDescription.
            if (!response.Success)
            {
                result.Status = OrderResultStatus.Failed;
                result.Message = TranslateFaultCode(response.FaultDescription);
                return result;
            }

            // A response without a confirmation, or one whose fault description is
            // INF_PRO_WAITING, counts as pending and yields Unknown with no message.
            if (response.Confirmation == null || response.FaultDescription == "INF_PRO_WAITING")
            {
                result.Status = OrderResultStatus.Unknown;
                return result;
            }

            // On an order-level fault, only lines with their own fault code get an item result,
            // and these results carry no Product.
            if (response.Confirmation.FaultCode != OrderFaultCode.NONE)
            {
                result.Status = OrderResultStatus.Failed;
                result.Message = "Chyba objednávky: " + TranslateFaultCode(response.Confirmation.FaultCode.ToString());
                foreach (var item in response.Confirmation.Items)
                {
                    if (item.FaultCode != OrderFaultCode.NONE)
                    {
                        result.Items.Add(new ItemResult
                        {
                            Status = ItemResultStatus.Failed,
                            Message = "Chyba produktu: " + TranslateFaultCode(item.FaultCode.ToString())
                        });
                    }
                }
            }
            else
            {
                // Without an order fault the order is Closed even when some lines fall short;
                // shortages are recorded as Success item results that carry missing amounts.
                result.Status = OrderResultStatus.Closed;

                foreach (var item in response.Confirmation.Items)
                {
                    // Lines confirmed in full add nothing to the result.
                    if (item.Quantity != item.ConfirmedQuantity)
                    {
                        var product = GetProduct(item);
                        if (product == null)
                        {
                            result.Items.Add(new ItemResult
                            {
                                Status = ItemResultStatus.Failed,
                                Message = "Obdržaný neznámý kód produktu: " + item.ADCCode
                            });
                            result.Status = OrderResultStatus.Failed;
                            continue;
                        }

                        // The paid line and the free line of one product, which CreateOrder sends
                        // as separate OrderItems, merge into one ItemResult. The match is by
                        // reference, which works because GetProduct returns instances from the
                        // same cached list.
                        var itemResult = result.Items.FirstOrDefault(i => i.Product == product);
                        if (itemResult == null)
                        {
                            itemResult = new ItemResult
                            {
                                Product = product,
                                Status = ItemResultStatus.Success,
                                SupportFreeAmount = true
                            };
                            result.Items.Add(itemResult);
                        }

                        // Clamped at zero, so a line confirmed above the ordered quantity adds no
                        // missing amount.
                        var missing = (int)Math.Max(0, item.Quantity - item.ConfirmedQuantity);
                        // Lines flagged ZeroPriceItem are the free-pieces lines built by
                        // CreateOrder, so their shortfall counts as free amount.
                        if (item.Extensions is { Rebates.ZeroPriceItem: true })
                        {
                            itemResult.MissingFreeAmount += missing;
                        }
                        else
                        {
                            itemResult.MissingAmount += missing;
                        }
                        // Rewritten on every short line with the running totals: 10 paid confirmed
                        // as 8 and 2 free confirmed as 0 end as "2+2", with the fault code of the
                        // last short line.
                        itemResult.Message = $"Nepotvrdené množstvo {itemResult.MissingAmount}+{itemResult.MissingFreeAmount} produktu {product.Name} z dôvodu: {TranslateFaultCode(item.FaultCode.ToString())}";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The first call loads the entire catalogue, sorted by change date descending, and caches
        /// it under a fixed key that, unlike the clients key, does not include Name.
        /// </summary>
        private ProductDto? GetProduct(ConfirmationItem item)
        {
            var productList = CacheService.Get<List<ProductDto>>("PhoenixSkExporter_ProductList");
            if (productList == null)
            {
                productList = _productService.Search(new ProductSearchFilterDto(), new PagingInfoDto(0, int.MaxValue), new SortingInfoDto("Changedate", SortDirection.Descending)).CurrentData
                    .SelectMany(b => b.Products).ToList();

                CacheService.Add(productList, "PhoenixSkExporter_ProductList");
            }

            // A non-blank ADC code takes precedence: if it matches no product, null is returned
            // without trying the third-party code.
            if (!string.IsNullOrWhiteSpace(item.ADCCode))
            {
                // Idno1 may be stored with or without braces, so both forms are compared, ignoring
                // case.
                var adc = "{" + item.ADCCode + "}";

                return productList.FirstOrDefault(p => (string.Equals(p.Idno1, adc, StringComparison.OrdinalIgnoreCase) || string.Equals(p.Idno1, item.ADCCode, StringComparison.OrdinalIgnoreCase)));
            }
            else if (!string.IsNullOrWhiteSpace(item.ThirdPartyCode))
            {
                return productList.FirstOrDefault(p => string.Equals(p.Idno2, item.ThirdPartyCode, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                return null;
            }
        }

        private Order CreateOrder(TransferOrderDto orderDto)
        {
            // The new number is written to the dto before any check, so it is already set on the
            // dto when a later check throws.
            orderDto.DistributorOrderNumber = OrderService.GetNextDistributorOrderNumber(orderDto.DistributorId ?? default);

            // When the order has no distributor pharmacy code, the institution's Idno2 is used,
            // and the order is rejected if neither is set.
            if (string.IsNullOrWhiteSpace(orderDto.DistribInstCode))
            {
                if (!string.IsNullOrWhiteSpace(orderDto.Institution.Idno2))
                {
                    orderDto.DistribInstCode = orderDto.Institution.Idno2;
                }
                if (string.IsNullOrWhiteSpace(orderDto.DistribInstCode))
                {
                    throw new ProviderException("Lekáreň nemá platný kód");
                }
            }

            Order order = new Order
            {
                OrderDate = DateTime.Today.ToString("yyyyMMdd"),
                Version = Version,
                Participants = new Participants(),
                OrderType = OrderType.TRANSFER_ORDER,
                DeliveryDate = (orderDto.ShippingDate.HasValue && orderDto.ShippingDate.Value.Date.CompareTo(DateTime.Today) > 0 ? orderDto.ShippingDate.Value.Date : DateTime.Today).ToString("yyyyMMdd"),

                OrderNumber = _orderNoPrefix + orderDto.DistributorOrderNumber
            };

            // Takes the action code from the first item only; ExportAsync has already rejected
            // orders with more than one distinct code.
            var actionCode = orderDto.Items[0].DistributorActionCode;
            if (!string.IsNullOrWhiteSpace(actionCode))
            {
                order.OrderNumber += "##" + actionCode;
            }

            // Counts the source items, not the OrderItems sent, which can be more because free
            // pieces add extra lines.
            order.ItemsCount = orderDto.Items.Count;

            order.Participants.PurchaserCode = orderDto.DistribInstCode;
            order.Participants.PurchaserICO = orderDto.Institution.Ico ?? string.Empty;

            // Name is sent as both the supplier code and the supplier ICO.
            order.Participants.SupplierCode = Name;
            order.Participants.SupplierICO = Name;

            var items = new List<OrderItem>();
            foreach (var i in orderDto.Items)
            {
                // Only the ADC code is upper-cased; the third-party code keeps its case.
                var adc = i.Product.Idno1?.ToUpperInvariant();
                var thirdPartyCode = i.Product.Idno2;

                // Braces are stripped after upper-casing; a missing Idno1 stays null here.
                adc = adc?.Trim('{', '}');
                thirdPartyCode = thirdPartyCode?.Trim('{', '}');

                if (string.IsNullOrWhiteSpace(adc))
                {
                    adc = null;
                }

                if (string.IsNullOrWhiteSpace(thirdPartyCode))
                {
                    thirdPartyCode = null;
                }

                // An item needs at least one of the two codes after trimming; otherwise the whole
                // order fails with a ProviderException.
                if (adc == null && thirdPartyCode == null)
                {
                    throw new ProviderException($"Produkt {i.Product.Name} nemá žádný platný kód");
                }

                items.Add(new OrderItem
                {
                    ADCCode = adc,
                    ThirdPartyCode = thirdPartyCode,
                    Quantity = i.Amount,
                    ProductName = i.Product.Name
                });

                // Free pieces go out as a separate line for the same product, flagged
                // ZeroPriceItem, which ParseResponse relies on to tell free shortfalls from paid
                // ones.
                if (i.FreePieces > 0)
                {
                    items.Add(new OrderItem
                    {
                        ADCCode = adc,
                        ThirdPartyCode = thirdPartyCode,
                        Quantity = i.FreePieces,
                        ProductName = i.Product.Name,
                        Extensions = new OrderItemExtensions
                        {
                            Rebates = new RebatesExtension
                            {
                                ZeroPriceItem = true
                            }
                        }
                    });
                }
            }

            order.Items = items.ToArray();

            return order;
        }

        /// <summary>
        /// Returns an empty array when the service reports failure, so callers see no stock instead
        /// of an error.
        /// </summary>
        private async Task<ItemStocks[]> GetStockAsync()
        {
            using var tos = CreateProxy();

            var resp = await tos.GetStockInfoAsync(_authenticationHeader);
            return resp.Success ? resp.StocksPerItem : Array.Empty<ItemStocks>();
        }

        /// <summary>
        /// Checks whether the order's pharmacy store holds enough stock for each item. Shortages
        /// become Success item results with a missing amount; the result is Failed only when
        /// clients cannot be loaded, the pharmacy is unknown, or an exception occurs.
        /// </summary>
        protected async Task<OrderResult> CheckStockForOrder(TransferOrderDto order)
        {
            OrderResult result = new OrderResult
            {
                Order = order,
            };

            try
            {
                var clients = await GetClientsAsync();

                if (clients == null)
                {
                    result.Status = OrderResultStatus.Failed;
                    result.Message = "Nelze zistiť distibučné stredisko";
                    return result;
                }

                // The dispensary is found by comparing its Id with the order's DistribInstCode;
                // its BranchCode then selects the store whose stock is checked.
                var distributoryCode = clients.SelectMany(c => c.Dispensaries).FirstOrDefault(d => d.Id == order.DistribInstCode);

                if (distributoryCode == null)
                {
                    result.Status = OrderResultStatus.Failed;
                    result.Message = "Neexistujúca lekáreň";
                    return result;
                }

                var stockItems = await GetStockAsync();

                foreach (var item in order.Items)
                {
                    // Compares Idno1 to the ADC code with braces trimmed and case folded, like
                    // GetProduct and GetStockInfo.
                    var stock = stockItems.FirstOrDefault(s => string.Equals(s.ADCCode?.Trim('{', '}'), item.Product.Idno1?.Trim('{', '}'), StringComparison.OrdinalIgnoreCase));
                    // With no stock record, the whole amount plus free pieces counts as missing.
                    if (stock == null)
                    {
                        result.Items.Add(new ItemResult
                        {
                            Message = "Produkt nie je nikde skladom",
                            MissingAmount = (int)(item.Amount + item.FreePieces),
                            Product = item.Product,
                            Status = ItemResultStatus.Success
                        });
                        continue;
                    }

                    // A stock record without an entry for the pharmacy's store is treated the same
                    // way, with the branch code named in the message.
                    var storeStock = stock.StockPerStore.FirstOrDefault(ss => ss.StoreId == distributoryCode.BranchCode);
                    if (storeStock == null)
                    {
                        result.Items.Add(new ItemResult
                        {
                            Message = "Produkt nie je skladom v " + distributoryCode.BranchCode,
                            MissingAmount = (int)(item.Amount + item.FreePieces),
                            Product = item.Product,
                            Status = ItemResultStatus.Success
                        });
                        continue;
                    }

                    // Only non-'!' sets count toward availability, and the missing amount below
                    // subtracts the same sum.
                    if (!(storeStock.StockPerSet.Where(s => !s.SetId.StartsWith('!')).Sum(s => s.Quantity) >= item.Amount + item.FreePieces))
                    {
                        // With sets of 3 and 4, a '!' set of 10, 8 ordered and 1 free, 9 is more
                        // than 7, so 2 are missing.
                        result.Items.Add(new ItemResult
                        {
                            Message = "Produkt nie je skladom v " + distributoryCode.BranchCode + " v dostatočnom množstve.",
                            MissingAmount = (int)(item.Amount + item.FreePieces - storeStock.StockPerSet.Where(s => !s.SetId.StartsWith('!')).Sum(s => s.Quantity)),
                            Product = item.Product,
                            Status = ItemResultStatus.Success
                        });
                    }
                }

                // Set only when every item was checked without an exception.
                result.Status = OrderResultStatus.Closed;
            }
            catch (Exception e)
            {
                result.Status = OrderResultStatus.Failed;
                result.Message = e.Message;
            }

            return result;
        }

        /// <summary>
        /// Maps the service's fault codes to readable messages and returns an unknown code
        /// unchanged, so new codes still appear in messages. Callers also pass enum values through
        /// ToString, so those names must match the cases here.
        /// </summary>
        private static string TranslateFaultCode(string code)
        {
            switch (code)
            {
                case "ERR_BLOCKED_CUSTOMER":
                    return "Zákazník je blokovaný";
                case "ERR_CREDIT":
                    return "Prekročený limit úveru zákazníka";
                case "ERR_CUSTOMER_NOT_EXISTS":
                    return "Zákazník nie je definovaný v informačnom systéme";
                case "ERR_DATE":
                    return "Požadovaný datum je nesprávný";
                case "ERR_ITEM_NOT_PRICED":
                    return "Neocenená položka";
                case "ERR_ITEM_NOT_FOUND":
                    return "Nenájdená položka";
                case "ERR_ITEM_NOT_FOUND_TPC":
                    return "Položka nenájdená podľa interného kódu";
                case "ERR_ITEM_NOT_FOUND_ADC":
                    return "Položka nenájdená podľa ADC kódu";
                case "ERR_NO_CREDIT_INFO":
                    return "Nie je možné overiť kreditný limit zákazníka (neexistuje)";
                case "ERR_NO_ITEM_DEFINITION":
                    return "Neexistuje definícia položky (sklad)";
                case "ERR_NO_ITEM_IDENTIFICATION":
                    return "Nenájdená identifikácia položky";
                case "ERR_NO_ORD_ROWS":
                    return "Neexistujúce riadky objednávky";
                case "ERR_NO_ROW_RESERVED":
                    return "Ani jedna položka nie je vykrytá (rezervovaná) skladovými zásobami.";
                case "ERR_ORD_NOT_PRICED":
                    return "Objednávka nebola ocenená";
                case "ERR_ORD_TIMEOUT":
                    return "Objednávka\u00A0nebola spracovaná v stanovenom limite (je stanovený 5. min. limit na spracovanie obj.)";
                case "ERR_ORDNR_EXIST":
                    return "Objednávka so zákazníckou referenciou už existuje\u00A0(číslo obj. na miesto dodania obch. partnera musí byť unikátne)";
                case "ERR_REQ_BATCH_NOT_EXISTS":
                    return "Neexistuje definícia požadovanej šarže";
                case "ERR_REQ_UNIT_NOT_EXISTS":
                    return "Neexistuje definícia požadovanej mernej jednotky";
                case "ERR_REQUIRED_DATE":
                    return "Požadovaný dátum dodania nie je správny";
                case "ERR_SALE_NOT_ALLOWED":
                    return "Predaj nepovolený";
                case "ERR_SALE_NOT_ALLOWED_ALCOHOL":
                    return "Predaj položky nepovolený (povolenie alkohol)";
                case "ERR_SALE_NOT_ALLOWED_DRUG":
                    return "Predaj položky nepovolený (povolenie na lieky)";
                case "ERR_SALE_NOT_ALLOWED_EXCLUSIVE":
                    return "Nepovolená položka exkluzívna (EXTPEX)";
                case "ERR_SALE_NOT_ALLOWED_OPIATE":
                    return "Predaj položky nepovolený (povolenie opiáty)";
                case "ERR_SALE_NOT_ALLOWED_PHARMACY":
                    return "Predaj položky nepovolený (povolenie lekárne)";
                case "ERR_SALE_NOT_ALLOWED_PRECURSOR":
                    return "Predaj položky nepovolený (povolenie prekurzor)";
                case "ERR_UNIT_NOT_EXISTS":
                    return "Neexistuje definice MJ pro položku";
                case "ERR_RABATE_TYPE_NOT_ALLOWED":
                    return "Typ rabatu nie je povolený resp. nie je podporovaný";
                case "ERR_RABATE_ITEM_NOT_EXISTS":
                    return "Neexistuje rabatová položka daného typu k objednanej položke (napr. Rabatova karta)";
                case "ERR_ORD_RABATE_TYPE_NOT_ALLOWED":
                    return "Typ rabatu nie je povolený resp. nie je podporovaný (niektoré položky nie sú súčasťou kampane)";
                case "ERR_CURRENCY_NOT_ALLOWED":
                    return "Nerozpoznaná resp. chybná mena";
                case "ERR_ADC_RESTRICTED":
                    return "Položka nie je elektronicky obchodovateľná";
                default:
                    return code;
            }
        }

        #region IStockProvider Members

        /// <summary>
        /// Returned as a constant false by this provider.
        /// </summary>
        public bool StoreExactData => false; // SK is false

        /// <summary>
        /// Vrati pole informacii o stavoch skladovych zasob distribucnych spolecnosti
        /// </summary>
        /// <param name="distributorId">Id distributora zastupujuci skupinu kodov distribucnych organizacii.</param>
        /// <param name="institutionId">Id instituice</param>
        /// <param name="distributorInstitutionCode">Kod distribucni organizace</param>
        /// <param name="date">Nepouzije se</param>
        /// <param name="templateId">Nepouzije se</param>
        /// <returns>Pole informaci o skladovych zasobach</returns>
        public List<StockInfoDto>? GetStockInfo(Guid? distributorId = null, DateTime? date = null, string? distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string? FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            // The cache holds stock lists keyed by distributor id. noCache skips only the read,
            // and the rebuilt data is still written back to the cache.
            var stocks = noCache ? null : CacheService.Get<Dictionary<Guid, List<StockInfoDto>>>("PhoenixSK_Stocks");
            if (stocks == null)
            {
                var items = GetStockAsync().GetAwaiter().GetResult();

                // Overwrites the date argument with the current time in UTC, so each entry carries
                // the time its cache was built.
                date = DateTime.Now.ToUtc();

                // Only store codes present in the stock data are mapped; unknown ones are logged
                // and dropped in MapBranchCodes.
                var mapping = MapBranchCodes(items.SelectMany(s => s.StockPerStore).Select(s => s.StoreId).Distinct());

                // Each mapped distributor gets a list, even one with no stock entries.
                stocks = mapping.ToDictionary(m => m.Value, m => new List<StockInfoDto>());
                foreach (var i in items)
                {
                    if (string.IsNullOrWhiteSpace(i.ADCCode))
                    {
                        continue;
                    }

                    var adc = i.ADCCode.Trim('{', '}');
                    // Products are looked up in the Products.ET enumeration table by Idno1,
                    // compared with the brace-trimmed ADC code and ignoring case; items with no
                    // match are logged and skipped.
                    var product = Dalnetix.Product.Service.Contract.ET.Products.ET.FirstOrDefault(p => adc.Equals(p.Idno1, StringComparison.InvariantCultureIgnoreCase));

                    if (product == null)
                    {
                        Log.Information("ADC kod {0} not found", adc);
                        continue;
                    }

                    foreach (var brs in i.StockPerStore)
                    {
                        // Skips a store id that does not map to a known distributor; later stores
                        // of the same item still get an entry if they are mapped.
                        if (!mapping.TryGetValue(brs.StoreId, out var distributorGuid))
                        {
                            continue;
                        }

                        var sisd = new StockInfoDto
                        {
                            Date = date.Value,
                            DistributorId = distributorGuid,
                            ProductId = product.Id,
                            Stock = (int)brs.StockPerSet.Where(ss => !ss.SetId.StartsWith('!')).Sum(ss => ss.Quantity)
                        };

                        stocks[distributorGuid].Add(sisd);
                    }
                }

                // Cached for 30 minutes from the time of the rebuild.
                CacheService.Add(stocks, "PhoenixSK_Stocks", DateTimeOffset.Now.AddMinutes(30));
            }

            // Without a distributor id, every entry of every distributor is returned in one list;
            // an unmapped distributor id gives null, not an empty list.
            return distributorId == null
                ? stocks.SelectMany(s => s.Value).ToList()
                : stocks.TryGetValue(distributorId.Value, out var list) ? list : null;
        }

        /// <summary>
        /// Resolves a pharmacy code to the distributor id of the store that serves it. When no code
        /// is given, the institution's Idno2 is used, and null is returned if that is empty too.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            var map = CacheService.Get<Dictionary<string, Guid>>("PhoenixSK_StockDistributorInstitutionMap");

            if (string.IsNullOrEmpty(distributorInstitutionCode) && institutionId != null)
            {
                distributorInstitutionCode = _institutionDao.Find(institutionId.Value)?.Idno2;
                if (string.IsNullOrEmpty(distributorInstitutionCode))
                {
                    return null;
                }
            }

            if (map == null)
            {
                var clients = GetClientsAsync().GetAwaiter().GetResult();
                // Only active dispensaries with a branch code are included; ToDictionary throws if
                // two of them share an Id.
                var distribInstCodeMap =
                    (from c in clients
                        from d in c.Dispensaries
                        where d.IsActive && !string.IsNullOrEmpty(d.BranchCode)
                        select new {Id = d.Id, Code = d.BranchCode})
                    .ToDictionary(d => d.Id, d => d.Code);

                // Each distinct branch code is resolved once, giving a map from store code to
                // distributor id.
                var phoenixMap = MapBranchCodes(distribInstCodeMap.Values.Distinct());
                
                // The join keeps only dispensaries whose branch code resolved to a distributor: a
                // dispensary with branch code AB maps to the id of the distributor keyed PHX-ZV,
                // if that distributor exists.
                map = distribInstCodeMap.Join(
                        phoenixMap,
                        c => c.Value,
                        d => d.Key,
                        (c, d) => new KeyValuePair<string, Guid>(c.Key, d.Value))
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                // Cached for six hours, so changes to dispensaries show up here only after that.
                CacheService.Add(map, "PhoenixSK_StockDistributorInstitutionMap", DateTimeOffset.Now.AddHours(6));
            }

            // A code missing from the map yields null.
            return !map.ContainsKey(distributorInstitutionCode) ? null : map[distributorInstitutionCode];
        }

        /// <summary>
        /// Only the three store codes AA, AB and AJ are known; any other code is logged and
        /// skipped, and a known code whose distributor key is not in Distributors.ET is left out
        /// without a log entry. Both callers pass distinct codes, since Add throws on a repeated
        /// key.
        /// </summary>
        private static Dictionary<string, Guid> MapBranchCodes(IEnumerable<string> codes)
        {
            var mapping = new Dictionary<string, Guid>();
            foreach (var code in codes)
            {
                string key;
                switch (code)
                {
                    case "AA":
                        key = "PHX-BA";
                        break;
                    case "AB":
                        key = "PHX-ZV";
                        break;
                    case "AJ":
                        key = "PHX-KE";
                        break;
                    default:
                        Log.Warning("Unknown Phoenix branch code " + code);
                        continue;
                }

                var distributor = Distributors.ET.FindByKey(key);
                if (distributor != null)
                {
                    mapping.Add(code, distributor.Id);
                }
            }

            return mapping;
        }
        #endregion
    }
}
