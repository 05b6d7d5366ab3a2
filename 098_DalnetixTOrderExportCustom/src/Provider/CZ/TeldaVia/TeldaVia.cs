/*
 * Sends transfer orders to a distributor's XML web API and reads back its stock, customers,
 * products, representatives and offers. Every remote call goes through Request, which serializes a
 * request object, posts it with Basic authentication to one of two endpoints and parses the typed
 * XML reply. Customers, customer-to-stock maps, products, stock snapshots and
 * user-to-representative maps are kept in CacheService, so the remote server is called mostly on
 * cache misses. Send runs Export, which drops items missing from the product list and posts the
 * rest as one order. HandleDefekt turns both that reply and the later CheckStatus polls into
 * OrderResult objects. The Export* methods write semicolon-separated files from the same remote
 * data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dalnetix.Cache;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using ILogger = Serilog.ILogger;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    public class TeldaVia : CzechBaseProvider, Service.Contract.Stock.IStockProvider, ICodeListProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TeldaVia>();
        private const string CachePrefix = "TeldaVia";
        /// <summary>
        /// Default endpoint for every request. OldUrl is used only when Request gets useOld = true,
        /// which CheckStatus passes when the new endpoint does not know the order.
        /// </summary>
        private const string NewUrl = "https://priceapi.phoenix.cz/APIPartner/Process/";
        private const string OldUrl = "http://partner.p-i-n.cz/services/";
        private const string TestPharmacyCode = "1900012";
        /// <summary>
        /// Appended to failure messages that HandleDefekt raises while reading item rejections,
        /// after the remote side has already taken the order.
        /// </summary>
        private const string OrderCanBeConfirmedWarning = "Prosím pozor, objednávka již mohla být vyskladněna";

        protected IMaintainDistributorService DistributorService { get; set; }
        /// <summary>
        /// Fallback for orders that carry no pharmacist name. If this is blank too, Export fails
        /// the order before any remote call.
        /// </summary>
        protected string DefaultPharmacistName { get; set; }

        /// <summary>
        /// Cached for six hours under the TeldaVia_Customers key. On a miss it asks the server for
        /// customers of every type.
        /// </summary>
        private async Task<List<Customer>> GetCustomers()
        {
            var customers = CacheService.Get<List<Customer>>(CachePrefix + "_Customers");
            if (customers == null)
            {
                var response = await Request<CustomerResponse>(new CustomerRequest { CustomerType = CustomerType.All });
                customers = response.Customers;
                CacheService.Add(customers, CachePrefix + "_Customers", DateTimeOffset.Now.AddHours(6));
            }

            return customers;
        }

        /// <summary>
        /// Maps a distributor institution code, which is a remote customer id, to the local
        /// distributor whose stock serves that customer. Returns null when the code is null or
        /// unknown.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId,
            string? distributorInstitutionCode, Guid? templateId = null)
        {
            if (distributorInstitutionCode == null)
            {
                Log.Information("Can't find distribution center without institution code");
                return null;
            }

            // The customer-id-to-distributor map is cached for six hours, separately from the
            // customer list it is built from.
            var customerStockId = CacheService.Get<Dictionary<string, Guid>>(CachePrefix + "_CustomerStocks");
            if (customerStockId == null)
            {
                // Joins each customer's uppercased PrimaryStore, behind the fixed prefix, to
                // distributor keys in which MYTO is rewritten to VYSOKEMYTO. For example,
                // PrimaryStore "Praha" gives "PHOENIX_PRAHA" and matches a distributor with that
                // key. ToDictionary throws if two joined rows share a customer id. The call blocks
                // on the async customer fetch.
                customerStockId = GetCustomers().Result.Join(Dalnetix.TOrder.Service.Contract.ET.Distributors.ET,
                    c => "PHOENIX_" + c.PrimaryStore.ToString().ToUpperInvariant(),
                    d => d.Key.Replace("MYTO", "VYSOKEMYTO"),
                    (c, d) => new { Key = c.Id, d.Id }).ToDictionary(x => x.Key, x => x.Id);
                CacheService.Add(customerStockId, CachePrefix + "_CustomerStocks", DateTimeOffset.Now.AddHours(6));
            }

            if (!customerStockId.TryGetValue(distributorInstitutionCode, out Guid stockId))
            {
                return null;
            }

            return stockId;
        }

        /// <summary>
        /// Builds a snapshot of per-distributor stock from the remote product list, where each
        /// product carries amounts per store. It returns the list for one distributor, or every
        /// distributor's entries flattened when distributorId is null.
        /// </summary>
        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null,
            string? distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null,
            Guid? institutionId = null, Guid? billToInstitutionId = null, string? FSMTypeKey = null,
            Guid? backupDistributorId = null)
        {
            // Snapshots enriched with backup stock are cached under a key that holds both ids. A
            // call with a backup distributor therefore never reuses the plain snapshot, and the
            // plain snapshot never reuses it.
            var key = $"{CachePrefix}_StockInfo" + (backupDistributorId.HasValue ? backupDistributorId.Value + "_" + distributorId : "");
            // noCache only skips the read. The freshly built snapshot still replaces the cached
            // one below.
            var stockInfos = noCache ? null : CacheService.Get<Dictionary<Guid, List<StockInfoDto>>>(key);
            if (stockInfos == null)
            {
                var distributors = DistributorService.GetAllDistributors();
                List<Product> products = GetProducts().Result;
                stockInfos = new Dictionary<Guid, List<StockInfoDto>>();

                foreach (var it in products)
                {
                    // Matches a remote product to the local catalogue by the PDK code against Ean,
                    // with leading zeros stripped from both. For example, "0012345" matches Ean
                    // "12345". If that fails, the SUKL code is compared the same way.
                    var pdk = it.PdkCode.TrimStart('0');
                    Dalnetix.Product.Service.Contract.Dto.ProductDto? product = Dalnetix.Product.Service.Contract.ET.Products.ET.FirstOrDefault(p => p.Ean?.TrimStart('0') == pdk);
                    if (product == null)
                    {
                        var sukl = it.SuklCode?.TrimStart('0');
                        product = Dalnetix.Product.Service.Contract.ET.Products.ET.FirstOrDefault(p => p.Sukl?.TrimStart('0') == sukl);
                    }

                    if (product != null)
                    {
                        foreach (var store in it.Stores)
                        {
                            // Each store location becomes a distributor key by uppercasing it
                            // behind the prefix. Stores with no distributor of that key are
                            // skipped.
                            var storeCode = "PHOENIX_" + store.Location.ToUpperInvariant();
                            var distributor = distributors.FirstOrDefault(d => d.Key == storeCode);
                            if (distributor != null)
                            {
                                if (!stockInfos.ContainsKey(distributor.Id))
                                {
                                    stockInfos.Add(distributor.Id, new List<StockInfoDto>());
                                }

                                // Several stores that map to the same distributor add their
                                // amounts into one entry per product, instead of producing
                                // duplicate entries.
                                var stock = stockInfos[distributor.Id].FirstOrDefault(x => x.ProductId == product.Id);

                                if (stock == null)
                                {
                                    stockInfos[distributor.Id].Add(new StockInfoDto
                                    {
                                        ProductId = product.Id,
                                        DistributorId = distributor.Id,
                                        Date = DateTime.Now.ToUtc(),
                                        Stock = store.Amount
                                    });
                                }
                                else
                                {
                                    stock.Stock += store.Amount;
                                }
                            }
                        }

                        // Runs once per product, right after its stores are added. It copies only
                        // this product's backup amount onto the main distributor's entry, and only
                        // when both distributors already hold an entry for it.
                        if (backupDistributorId.HasValue && distributorId.HasValue
                            && stockInfos.TryGetValue(backupDistributorId.Value, out var backupStocks)
                            && stockInfos.TryGetValue(distributorId.Value, out var mainStocks))
                        {
                            var backupStock = backupStocks.FirstOrDefault(x => x.ProductId == product.Id);
                            if (backupStock != null)
                            {
                                var stock = mainStocks.FirstOrDefault(x => x.ProductId == product.Id);
                                if (stock != null)
                                {
                                    stock.BackupStock = backupStock.Stock;
                                    stock.BackupDistributorId = backupDistributorId;
                                }
                            }
                        }
                    }
                }

                // Kept for 30 minutes, much shorter than the six-hour customer and rep caches.
                CacheService.Add(stockInfos, key, DateTimeOffset.Now.AddMinutes(30));
            }

            if (distributorId == null)
            {
                return
                    stockInfos.SelectMany(s => s.Value).ToList();
            }

            // A distributor with no matched stock gets null, not an empty list.
            if (!stockInfos.TryGetValue(distributorId.Value, out List<StockInfoDto>? stockInfo))
            {
                return null;
            }

            return stockInfo;
        }

        protected string? Username { get; set; }
        protected string? Password { get; set; }
        protected bool IsTest { get; set; }
        protected string? RepId { get; set; }
        /// <summary>
        /// Needs Username, Password and IsTest set first, because they go into the serialized body
        /// and the Basic authorization header. WakeUpServer must succeed for the chosen endpoint,
        /// or a WebException is thrown before posting.
        /// </summary>
        private async Task<T> Request<T>(Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia.Request request, bool useOld = false) where T : Response, new()
        {
            var content =
                new StringContent(request.Serialize(Username, IsTest).ToString(), System.Text.Encoding.UTF8, "application/xml");
            var auth = Username + ":" + Password;
            auth = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(auth));
            if (!WakeUpServer(useOld ? OldUrl : NewUrl))
            {
                throw new WebException("Unable to contact remote server");
            }

            var response =
                await new HttpClient
                    {DefaultRequestHeaders = { Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", auth) }}
                    .PostAsync(useOld ? OldUrl : NewUrl, content);
            var result = await response.Content.ReadAsStringAsync();
            // The full response body is attached as a log property only when Verbose logging is
            // on.
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Verbose))
            {
                Log.ForContext("Response", result, false).Verbose("TeldaVia {Method} response {HttpCode}",
                    request.Method, response.StatusCode);
            }

            // The body is parsed whatever the HTTP status is. A non-success reply that still holds
            // valid XML is returned as a normal typed response. The status code is checked only to
            // choose the error message when parsing fails.
            try
            {
                return Response.Deserialize<T>(XDocument.Parse(result));
            }
            catch (Exception ex)
            {
                if (!response.IsSuccessStatusCode)
                {
                    Log.Error("Failed to contact server, status {HttpCode}: {Message}", response.StatusCode,
                        result);
                    throw new WebException("Failed to contact remote server");
                }

                Log.Error(ex, "Failed to parse response");
                throw new WebException("Failed to parse response");
            }
        }

        /// <summary>
        /// Always yields exactly one result. Any exception from Export becomes a Failed result
        /// whose message carries the exception text, so one failing order does not stop the caller.
        /// </summary>
        protected override IEnumerable<OrderResult> Send(TransferOrderDto order)
        {
            OrderResult result;
            try
            {
                result = Export(order).Result;
            }
            catch (Exception e)
            {
                Log.Error(e, Name + ": Sending order failed with error " + e.Message);
                result = new OrderResult(order, OrderResultStatus.Failed, $"Chyba exportu: {e.Message}");
            }

            return new[] { result };
        }

        /// <summary>
        /// Validates the order, then splits its items into those the remote product list knows and
        /// those it does not. It posts the known ones and merges the reply with the cancelled
        /// items.
        /// </summary>
        private async Task<OrderResult> Export(TransferOrderDto order)
        {
            var pharmacist = order.PharmacistName;
            if (string.IsNullOrWhiteSpace(pharmacist))
            {
                pharmacist = DefaultPharmacistName;
            }

            if (string.IsNullOrWhiteSpace(pharmacist))
            {
                return new OrderResult(order, OrderResultStatus.Failed, "Nevyplněn lékárník");
            }

            // A single item without an Ean rejects the whole order before anything is sent.
            var missingPdkItem = order.Items.FirstOrDefault(i => string.IsNullOrWhiteSpace(i.Product.Ean));
            if (missingPdkItem != null)
            {
                return new OrderResult(order, OrderResultStatus.Failed,
                    "Produkt {0} nemá vyplněn PDK kód, objednávka zamítnuta", missingPdkItem.Product.Name);
            }

            string? offerId = GetDiscountCode(order);
            OrderResult result;
            List<Product> pinProducts = await GetProducts();
            // An item is cancelled when its Ean, with leading zeros stripped, equals no product's
            // PdkCode stripped the same way. For example, Ean "00123" matches PdkCode "123".
            // Cancelled items report their full amount and free pieces as missing.
            List<ItemResult> cancelledItems = order.Items.Where(i => pinProducts.All(p => (p.PdkCode ?? "").TrimStart('0') != (i.Product.Ean ?? "").TrimStart('0')))
                .Select(i => new ItemResult { Product = i.Product, Message = "Produkt nezaveden v číselníku", Status = ItemResultStatus.Failed, MissingAmount = (int)i.Amount, MissingFreeAmount = (int)i.FreePieces, SupportFreeAmount = true })
                .ToList();

            var request = new OrderRequest
            {
                CustomerId = order.DistribInstCode,
                CustomerPerson = pharmacist,
                Test = IsTest,
                Rep = await GetRepId(order.Owner),
                Offer = offerId
            };

            // Decides from the offer code whether free pieces are added to the ordered quantity.
            var includeFreePieces = IncludeFreePieces(offerId);

            // Cancelled items are excluded by comparing Product references. The quantity is Amount
            // plus FreePieces when those are included; for example, 10 ordered and 2 free gives
            // 12.
            request.Items = order.Items.Where(i => cancelledItems.All(ci => ci.Product != i.Product))
                .Select(i => new OrderItem
                {
                    CodeType = ProductCodeType.Pdk,
                    ProductCode = i.Product.Ean,
                    Quantity = (double)(i.Amount + (includeFreePieces ? i.FreePieces : 0))
                }).ToList();

            // When every item was cancelled, nothing is sent and the order closes with only the
            // cancelled item results.
            if (!request.Items.Any())
            {
                result = new OrderResult(order, OrderResultStatus.Closed);
            }
            else
            {
                // The order post answers with the same defekt structure that status polling
                // returns, so both go through HandleDefekt.
                var defekt = await Request<DefektResponse>(request);
                result = HandleDefekt(order, defekt);
            }

            result.Items.AddRange(cancelledItems);
            return result;
        }

        /// <summary>
        /// Converts a defekt reply into an OrderResult. It may also persist a new remote order
        /// number through OrderService and then build results on the modified order.
        /// </summary>
        private OrderResult HandleDefekt(TransferOrderDto order, DefektResponse defekt)
        {
            // Any non-Ok response status fails the order, using ErrorMessage when present and
            // StatusMessage otherwise.
            if (defekt.Status != ResponseStatus.Ok)
            {
                return new OrderResult(order, OrderResultStatus.Failed, defekt.ErrorMessage ?? defekt.StatusMessage);
            }

            if (order.DistributorOrderNumber != defekt.OrderNumber)
            {
                Log.Information("Order number has changed from: {0} to {1} for id: '{2}'", order.DistributorOrderNumber, defekt.OrderNumber, order.Id);
                order.DistributorOrderNumber = defekt.OrderNumber;
                order = OrderService.ModifyOrder(order.Id, defekt.OrderNumber);
            }

            // Accept closes the order. Queue yields Pending, which CheckStatus skips so the order
            // is polled again. The three error or cancel states fail it. A Defekt state whose
            // message is "kryta" in any case closes it when nothing was rejected. Every other
            // state falls through to item processing.
            switch (defekt.OrderState)
            {
                case OrderState.Accept:
                    if (defekt.Items is { Count: > 0 })
                    {
                        Log.Error("TeldaVia: Accepted order no: '{0}' should not contain Items in defekt!", defekt.OrderNumber);
                    }
                    return new OrderResult(order, OrderResultStatus.Closed);
                case OrderState.Queue:
                    return new OrderResult(order, OrderResultStatus.Pending);
                case OrderState.SendError:
                    return new OrderResult(order, OrderResultStatus.Failed, "Chyba odesílání na straně distributora");
                case OrderState.CommunicationError:
                    return new OrderResult(order, OrderResultStatus.Failed, "Chyba komunikace na straně distributora");
                case OrderState.Cancel:
                    return new OrderResult(order, OrderResultStatus.Failed,
                        "Objednávka stornována na straně distributora");
                case OrderState.Defekt when defekt.StateMessage is { } &&
                                            defekt.StateMessage.ToLowerInvariant() == "kryta":
                    if (defekt.Items == null || defekt.Items.All(i => i.RejectedAmount == 0))
                    {
                        return new OrderResult(order, OrderResultStatus.Closed);
                    }

                    break;
            }

            // With no item list, the order closes and the distributor's state message is put in
            // the result text.
            if (defekt.Items == null)
            {
                return new OrderResult(order, OrderResultStatus.Closed, "{0}: {1}", Name, defekt.StateMessage);
            }

            List<ItemResult> results = new List<ItemResult>();

            foreach (var item in defekt.Items)
            {
                // Lines with nothing rejected are ignored, so only shortfalls become item results.
                if (item.RejectedAmount == 0)
                {
                    continue;
                }

                // An unexpected code type aborts the whole result as Failed and discards any item
                // results collected so far.
                if (item.CodeType != ProductCodeType.Pdk)
                {
                    Log.Error("TeldaVia: Recieved {0} product code, PDK expected", item.CodeType);
                    return new OrderResult(order, OrderResultStatus.Failed,
                        "Obdržen neočekávaný typ kódu produktu: {0}. {1}", item.CodeType, OrderCanBeConfirmedWarning);
                }

                // Searches only the order's own products in the catalogue. The Ean is compared
                // with the returned code both as sent and with leading zeros stripped, so
                // "0012345" matches Ean "12345".
                var product = order.Items.Select(i => Dalnetix.Product.Service.Contract.ET.Products.ET[i.Product?.Id ?? i.ProductId])
                    .FirstOrDefault(p => p.Ean == item.ProductCode || p.Ean == item.ProductCode.TrimStart('0'));

                if (product == null)
                {
                    return new OrderResult(order, OrderResultStatus.Failed,
                        "Obdržen neznámý kód produktu: {0}. {1}", item.ProductCode, OrderCanBeConfirmedWarning);
                }

                // The message starts with the text for the numeric reject type. For a type without
                // text, only the remote reject message (if any) remains.
                var itemResult =
                    new ItemResult
                    {
                        MissingAmount = item.RejectedAmount,
                        Product = product,
                        Status = true.Equals(item.RejectMessage?.Contains("blokov"))
                            ? ItemResultStatus.Failed
                            : ItemResultStatus.Failed,
                        Message = GetItemRejectTypeMessage(item.RejectedType)
                    };

                if (!string.IsNullOrEmpty(item.RejectMessage))
                {
                    itemResult.Message += $" - {item.RejectMessage}";
                }

                results.Add(itemResult);
            }

            // The order still closes as a whole, with each partial rejection listed as a failed
            // item.
            var result = new OrderResult(order, OrderResultStatus.Closed, "{0}: {1}", Name, defekt.StateMessage);
            result.Items.AddRange(results);
            return result;
        }

        /// <summary>
        /// Maps the remote reject type code to a Czech message. Types 94 and 95 share a text, and
        /// any unlisted code gives null.
        /// </summary>
        private static string? GetItemRejectTypeMessage(byte type)
        {
            return type switch
            {
                1 => "Vadné číslo odběratele",
                2 => "Tento odběratel je blokován",
                3 => "Výrobek neexistuje",
                4 => "Výrobek není na pobočce zaveden",
                5 => "Výrobek je pro prodej blokován",
                6 => "Výrobek není k dispozici",
                7 => "Výrobek není na skladě v dostatečném množství",
                8 => "Nebylo přiřazeno číslo defektu",
                61 => "Výrobek dodavatel nevyrábí",
                62 => "Výrobek je výběhový / doprodej",
                63 => "Výrobek je na zakázku",
                64 => "Výrobek je privátní sortiment",
                94 => "Nevyhovující expirace",
                95 => "Nevyhovující expirace",
                98 => "Byl použit náhradní výrobek",
                _ => null
            };
        }

        /// <summary>
        /// Polls each order by its distributor order number and applies the outcome through
        /// HandleResult, except when it is still pending.
        /// </summary>
        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            foreach (var order in orders)
            {
                try
                {
                    var reqDefekt = new DefektRequest { OrderId = order.DistributorOrderNumber };
                    var defekt = Request<DefektResponse>(reqDefekt).Result;
                    // When the new endpoint answers BadRequest with error id 116 and "Unknown
                    // order", the same request is retried against the old endpoint.
                    if (defekt is { Status: ResponseStatus.BadRequest, ErrorId: 116 } &&
                        defekt.ErrorMessage == "Unknown order")
                    {
                        defekt = Request<DefektResponse>(reqDefekt, true).Result;
                    }

                    // During a stock-taking reply the method returns. The remaining orders are not
                    // checked until the next run.
                    if (defekt.IsStockTaking())
                    {
                        Log.Information("Probíhá inventura, nelze zjistit stav objednávek");
                        return;
                    }

                    var result = HandleDefekt(order, defekt);
                    if (result.Status == OrderResultStatus.Pending)
                    {
                        continue;
                    }

                    HandleResult(result);
                }
                catch (Exception e)
                {
                    // An exception is logged for its order only, and the loop moves on to the next
                    // order.
                    Log.Error(e, e.Message);
                }
            }
        }

        /// <summary>
        /// Overwrites the file with UTF-8 text: a header row, then one line per cached customer.
        /// Fields are written as they are, joined by semicolons.
        /// </summary>
        public async Task ExportCustomers(string filename, CancellationToken ct)
        {
            var list = GetCustomers();

            await using (TextWriter tw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                await tw.WriteLineAsync("Id;Name;PrimaryStore;RegNumber;Street;City;Zip");
                foreach (var customer in list.Result)
                {
                    tw.WriteLine("{0};{1};{2};{3};{4};{5};{6}", customer.Id, customer.Name, customer.PrimaryStore, customer.RegNumber, customer.Street,
                        customer.City, customer.Zip);
                }
            }
        }

        /// <summary>
        /// Amount is the sum of the product's stock over all its stores.
        /// </summary>
        public async Task ExportProducts(string filename, CancellationToken ct)
        {
            await using (TextWriter tw = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                await tw.WriteLineAsync("PhoenixCode;PdkCode;EanCode;SuklCode;ProductName;Amount");
                foreach (var product in GetProducts().Result)
                {
                    tw.WriteLine("{0};{1};{2};{3};{4};{5}", product.PhoenixCode, product.PdkCode, product.EanCode,
                        product.SuklCode, product.ProductName, product.Stores.Sum(s => s.Amount));
                }
            }
        }

        /// <summary>
        /// Uses its own cache key without an expiry argument, unlike the other caches.
        /// GetStockInfo, Export and ExportProducts all read from it. A missing product list comes
        /// back as an empty list.
        /// </summary>
        private async Task<List<Product>> GetProducts()
        {
            var products = CacheService.Get<List<Product>>("TO_TeldaViaProducts");
            if (products == null)
            {
                var response = await Request<ProductResponse>(new ProductRequest());
                products = response.Products;
                CacheService.Add(products, "TO_TeldaViaProducts");
            }

            return products ?? new List<Product>();
        }

        /// <summary>
        /// Not cached. Every call asks the server, and GetRepId relies on its own dictionary cache
        /// instead.
        /// </summary>
        private async Task<IList<Representative>> GetReps()
        {
            var response = await Request<RepResponse>(new RepRequest());
            return response.Representatives;
        }

        /// <summary>
        /// Writes with the StreamWriter default encoding, unlike the other exports, which pass
        /// UTF-8 explicitly.
        /// </summary>
        public async Task ExportReps(string filename)
        {
            await using TextWriter tw = new StreamWriter(filename);
            await tw.WriteLineAsync("Id;Name;Phone;Email;EmailContact");
            foreach (var rep in await GetReps())
            {
                tw.WriteLine("{0};{1};{2};{3};{4}", rep.Id, rep.Name, rep.Phone, rep.Email, rep.EmailContact);
            }
        }

        /// <summary>
        /// Offer validity dates are written as yyyyMMdd, for example 20240131.
        /// </summary>
        public async Task ExportDiscountActions(string filename)
        {
            var response = await Request<OfferResponse>(new OfferRequest());

            await using var tw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);
            await tw.WriteLineAsync("Name;Description;From;To");
            foreach (var offer in response.Offers)
            {
                tw.WriteLine("{0};{1};{2:yyyyMMdd};{3:yyyyMMdd}", offer.Name, offer.Description, offer.From, offer.To);
            }
        }

        /// <summary>
        /// Picks the remote representative id for the order owner. It uses a user-to-rep map that
        /// is rebuilt every six hours from the rep list and local users, matched by email.
        /// </summary>
        private async Task<string?> GetRepId(Guid userId)
        {
            var repsDict = CacheService.Get<Dictionary<Guid, string>>(CachePrefix + "_Reps");
            if (repsDict == null)
            {
                var reps = await GetReps();
                // The configured RepId is cleared when no remote rep has that id. This check runs
                // only when the map is rebuilt, and clearing it changes the fallback below.
                if (reps.All(r => r.Id != RepId))
                {
                    RepId = null;
                }

                var users = TelsaVio.Core.Objects.UserBO.listAll().Where(u => u.Email != null).ToList();
                repsDict = new Dictionary<Guid, string>();
                foreach (var rep in reps)
                {
                    // Reps without any email cannot be matched to a user and are left out of the
                    // map.
                    if(string.IsNullOrWhiteSpace(rep.Email) && string.IsNullOrWhiteSpace(rep.EmailContact))
                    {
                        continue;
                    }

                    // A user matches a rep when the user's email equals the rep's Email or
                    // EmailContact, ignoring case.
                    var user = users.FirstOrDefault(u => u.Email.Equals(rep.Email, StringComparison.InvariantCultureIgnoreCase) || u.Email.Equals(rep.EmailContact, StringComparison.InvariantCultureIgnoreCase));

                    // When several reps match the same user, the first one found wins.
                    if (user != null && !repsDict.ContainsKey(user.Id))
                    {
                        repsDict.Add(user.Id, rep.Id);
                    }
                }

                CacheService.Add(repsDict, CachePrefix + "_Reps", (DateTimeOffset)DateTime.UtcNow.AddHours(6));
            }

            if (repsDict.TryGetValue(userId, out string? value))
            {
                return value;
            }

            Log.Information("Can't find distributor rep for user id '{0}'", userId);

            // Unmatched users get the configured RepId, then any rep from the map, and null only
            // when the map is empty.
            return RepId ?? repsDict.Values.FirstOrDefault();
        }
    }
}
