/*
 * AlliancePdk passes transfer orders to an external console program by writing them as files into
 * an "out" folder beside SendOutExe. It then runs that program and turns the reply files in "in"
 * into per-order results. It also reads two dated XML exports, located through format patterns.
 * The customer export links delivery place codes to distributors, and the stock export gives
 * per-product stock for each distributor. Both are cached in CacheService under keys starting with
 * CachePrefix. CheckStatus writes files again for orders changed today before the console run, and
 * the constructor turns on the base class's bulk mode so a list of orders is handled by one run.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    using Core.Dto;
    using Common.Service.Contract;
    using Cache.Service.Contract;
    using Contract;
    using Contract.Result;
    using Product.Service.Contract;
    using Product.Service.Contract.Dto;
    using Product.Service.Contract.ET;
    using Serilog;
    using Service.Contract;
    using Service.Contract.Dto;
    using Service.Contract.ET;
    using Service.Contract.Stock;
    using Security.Service.Contract;
    using Core;
    using Core.Dao;
    using OrgStructure.Service.Contract;
    using System;
    using System.Collections.Generic;
    using System.Configuration.Provider;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Dalnetix.Core;

    public class AlliancePdk : PdkBridge, IStockProvider, ICodeListProvider
    {
        /// <summary>
        /// Prefix for the three cache keys used here: "_DeliveryPlaces", "_CenterAssignment" and
        /// "_StockInfo".
        /// </summary>
        private const string CachePrefix = "AlliancePdk";

        private static readonly ILogger Log = Serilog.Log.ForContext<AlliancePdk>();

        /// <summary>
        /// 24 * 60 - 5 = 1435 minutes, i.e. 23:55; CheckStatus writes no files again at or after
        /// this time of day.
        /// </summary>
        private static readonly TimeSpan FiveMinsToMidnight = TimeSpan.FromMinutes(24 * 60 - 5);

        /// <summary>
        /// Filled on the first read of SendOutPath and kept afterwards, so changing SendOutExe
        /// later does not move the working folders.
        /// </summary>
        private string _sendOutPath;
        
        protected string SendOutExe { get; set; }

        protected string TransferRep { get; set; }

        /// <summary>
        /// Composite format string: {0} gets DateTime.Today first and "*" as the fallback; its
        /// directory part and file-name part are split with Path.
        /// </summary>
        protected string StockFilePattern { get; set; }

        protected string FileShareUsername { get; set; }

        protected string FileSharePassword { get; set; }

        protected IMaintainDistributorService DistributorService { get; set; }

        protected string CustomerFilePattern { get; set; }

        /// <summary>
        /// Working directory of the console program; "out", "in" and "archive" are resolved
        /// relative to it. If SendOutExe is null, GetDirectoryName yields null and the lookup is
        /// repeated on every read.
        /// </summary>
        private string SendOutPath
        {
            get
            {
                if (_sendOutPath == null)
                {
                    _sendOutPath = Path.GetDirectoryName(SendOutExe);
                }

                return _sendOutPath;
            }
        }

        protected override string ArchiveDir
        {
            // Always derived from SendOutPath; values assigned through the setter are discarded.
            get => Path.Combine(SendOutPath, "archive");
            set { }
        }

        public AlliancePdk()
        {
            // Sets the inherited _bulkSend flag for this provider.
            _bulkSend = true;
        }

        /// <summary>
        /// Returns the RPDeliveryPlaceItemUpdate elements, in the tempuri namespace, from the
        /// newest customer export. The list is cached for 6 hours. When no file exists, an empty
        /// list is returned without caching, so the next call looks for the file again.
        /// </summary>
        private List<XElement> GetDeliveryPlaces()
        {
            var result = CacheService.Get<List<XElement>>(CachePrefix + "_DeliveryPlaces");
            if (result == null)
            {
                var doc = ReadCustomerFile();
                if (doc == null)
                {
                    return new List<XElement>();
                }

                result = doc.Descendants(XName.Get("RPDeliveryPlaceItemUpdate", "http://tempuri.org/XMLSchema.xsd")).ToList();
                CacheService.Add(result, CachePrefix + "_DeliveryPlaces", DateTimeOffset.Now.AddHours(6));
            }

            return result;
        }

        /// <summary>
        /// Base-class archive handling runs before the empty check, so it happens even when there
        /// are no orders. With no orders the console program is not started.
        /// </summary>
        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            ProcessArchiveDir(orders);
            if (!orders.Any())
            {
                return;
            }

            List<TransferOrderDto> changedToday = new List<TransferOrderDto>();
            // Before 23:55, today's midnight and the time 30 minutes ago are passed to
            // OrdersChanged. Orders found in its result get their file written again with
            // keepOrderNumber true, so the existing distributor order number is reused.
            if (DateTime.Now.TimeOfDay < FiveMinsToMidnight)
            {
                var changedOrders = OrderService.OrdersChanged(DateTime.Today,
                    DateTime.Now.AddMinutes(-30));
                changedToday = orders.Where(o => changedOrders.Contains(o.Id)).ToList();
                foreach (var order in changedToday)
                {
                    PrepareSend(order, true);
                }
            }

            // One console run sends both the resent files and whatever is already waiting in
            // "out". Replies are matched against all orders, but only changedToday is reported as
            // exported. After 23:55 changedToday is empty, so no order is reported as exported.
            var defects = Send(orders, changedToday);
            // Results are handed on only when Send produced any, whether failures or exported
            // entries.
            if (defects.Count > 0)
            {
                HandleResults(defects);
            }
        }

        /// <summary>
        /// Maps a distributor institution (delivery place) code to a distributor id through the
        /// customer export. Leading zeros are stripped, so "000123" looks up "123". A null code or
        /// one that is all zeros, such as "000", gives null without touching the cache.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, 
            Guid? templateId = null)
        {
            if (distributorInstitutionCode == null)
            {
                Log.Information("Can't find distribution center without institution code");
                return null;
            }

            distributorInstitutionCode = distributorInstitutionCode.TrimStart('0');
            if (distributorInstitutionCode == string.Empty)
            {
                Log.Information("Can't find distribution center with empty institution code");
                return null;
            }

            // The code-to-distributor map is rebuilt on a cache miss and kept for 3 hours. If the
            // customer file is missing, an empty map is built and cached.
            var distCenterAssignment = CacheService.Get<Dictionary<string, Guid>>(CachePrefix + "_CenterAssignment");
            if (distCenterAssignment == null)
            {
                Log.Information("Cache miss: {0}", CachePrefix + "_CenterAssignment");
                var dists   = DistributorService.GetAllDistributors();
                // Delivery places are tied to distributors through GetWarehouseKey of BranchCode.
                // Branches with an unknown code give a null key and find no match. Of two places with
                // the same stripped code, the first match is kept.
                distCenterAssignment = GetDeliveryPlaces()
                    .Select(el => new
                    {
                        el,
                        warehouseKey = GetWarehouseKey(el.Attribute("BranchCode").Value)
                    })                                     // add warehouse key for joining
                    .Join(dists,
                        a => a.warehouseKey,
                        di => di.Key,
                        (a, di) => new { Code = a.el.Attribute("DeliveryPlaceCode").Value.TrimStart('0'), DistributorId = di.Id })
                    .GroupBy(x => x.Code)
                    .ToDictionary(g => g.Key,
                        g => g.First().DistributorId);
                CacheService.Add(distCenterAssignment, CachePrefix + "_CenterAssignment", DateTimeOffset.Now.AddHours(3));
            }

            // Codes not found in the map give null.
            if (distCenterAssignment.TryGetValue(distributorInstitutionCode, out var distId))
            {
                return distId;
            }

            return null;
        }

        /// <summary>
        /// Looks for a stock file named by StockFilePattern formatted with today's date, and falls
        /// back to any file matching the pattern with "*". The fallback searches the directory
        /// taken from the dated pattern. Returns null when neither finds a file.
        /// </summary>
        private XDocument LoadStockFile()
        {
            var pattern = string.Format(StockFilePattern, DateTime.Today);
            var dir = Path.GetDirectoryName(pattern);
            var filePattern = Path.GetFileName(pattern);
            Log.Information("Searching for pattern {Pattern} at dir {Dir}", filePattern, dir);
            var filenames = Directory.GetFiles(dir, filePattern);

            if (!filenames.Any())
            {
                pattern = string.Format(StockFilePattern, "*");
                filePattern = Path.GetFileName(pattern);
                filenames = Directory.GetFiles(dir, filePattern);
                if (!filenames.Any())
                {
                    Log.Information("No file: '{File}' was not found", pattern);
                    return null;
                }
            }

            // The greatest full path in descending ordinal-string order wins, which is the newest
            // file only if names sort by date.
            var filename = filenames
                .OrderByDescending(f => f)
                .First();

            Log.Information("Loading file {0}", filename);
            return XDocument.Load(filename);
        }

        /// <summary>
        /// Builds a map from distributor id to stock rows out of the stock export and caches it for
        /// 3 hours. noCache skips only the cache read, and the freshly built map still replaces the
        /// cached one. A missing file returns an empty list and caches nothing.
        /// </summary>
        public virtual List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            var stocks = noCache
                ? null
                : CacheService.Get<Dictionary<Guid, List<StockInfoDto>>>(CachePrefix + "_StockInfo");
            if (stocks == null)
            {
                Log.Information("Cache miss: {0}", CachePrefix + "_StockInfo");
                var dists   = DistributorService.GetAllDistributors();
                var doc     = LoadStockFile();
                if (doc == null)
                {
                    return new List<StockInfoDto>();
                }

                var katalog               = doc.Element("katalog");
                // date_cre must match "yyyy-MM-dd HH:mm:ss" exactly. Otherwise the stock date
                // falls back to today's midnight before conversion with ToUtc.
                if(!DateTime.TryParseExact(katalog.Attribute("date_cre").Value, "yyyy-MM-dd HH:mm:ss", 
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime generateDate))
                {
                    generateDate = DateTime.Today;
                }

                generateDate = generateDate.ToUtc();

                // For each transfer, every item under pobocky names a branch (KOD_POBOCKY, joined
                // to a distributor Key via GetWarehouseKey) and the attribute (ITEM_NAME) that
                // holds that branch's stock. Every product item of the same transfer is then read
                // from that attribute with int.Parse. It is joined to Products.ET by PDK_Code
                // against Ean, both with leading zeros stripped. For a product and distributor
                // seen more than once, the first stock value is kept.
                stocks = katalog
                    .Element("transfery")
                    .Elements("transfer")
                    .SelectMany(tr => tr.Element("pobocky").Elements("item"), (tr, pob) => new { tr, pob })
                    .Select(a => new { a, stockElementName = a.pob.Attribute("ITEM_NAME").Value })
                    .Select(a => new { a, warehouseKey = GetWarehouseKey(a.a.pob.Attribute("KOD_POBOCKY").Value) })
                    .Join(dists, // join with current warehouses
                        a => a.warehouseKey,
                        di => di.Key,
                        (a, di) => new { a, di })
                    .SelectMany(a => a.a.a.a.tr.Element("produkty").Elements("item"), (a, prod) => new { a, prod })
                    .Select(a => new { a, ProdCode = a.prod.Attribute("PDK_Code").Value })
                    .Select(a => new { a, stock = int.Parse(a.a.prod.Attribute(a.a.a.a.a.stockElementName).Value) })
                    .Join(
                        Products.ET,
                        a => a.a.ProdCode
                            ?
                            .TrimStart('0'),
                        pr => pr.Ean
                            ?
                            .TrimStart('0'),
                        (a, pr) => new { a, pr })
                    .Select(a => new { a, group = new 
                    { ProductId = a.pr.Id, DistributorId = a.a.a.a.a.di.Id} })
                    .GroupBy(x => x.group, x => x.a.a.stock)
                    .Select(grp => new StockInfoDto
                    {
                        ProductId = grp.Key.ProductId,
                        DistributorId = grp.Key.DistributorId,
                        Stock = grp.First(),
                        Date = generateDate
                    })
                    .GroupBy(x => x.DistributorId)
                    .ToDictionary(g => g.Key, 
                        g => g.ToList());
                CacheService.Add(stocks, CachePrefix + "_StockInfo", DateTimeOffset.Now.AddHours(3));
            }

            // Without a distributor id, the rows of all distributors are returned as one flat
            // list.
            if (!distributorId.HasValue)
            {
                return stocks.SelectMany(s => s.Value)
                .ToList();
            }

            // A distributor absent from the export gives null, unlike a missing file, which gives
            // an empty list.
            if (!stocks.ContainsKey(distributorId.Value))
            {
                return null;
            }
            return stocks[distributorId.Value];
        }

        /// <summary>
        /// Translates the four branch codes of the exports into distributor Key values. Any other
        /// code gives null, and a null key matches nothing in the LINQ joins that use it.
        /// </summary>
        private static string GetWarehouseKey(string code)
        {
            switch (code)
            {
                case "PPR":
                    return "ALLIANCE_PRAHA";
                case "PHK":
                    return "ALLIANCE_HRADECKRALOVE";
                case "POS":
                    return "ALLIANCE_OSTRAVA";
                case "PBR":
                    return "ALLIANCE_BRNO";
            }

            return null;
        }

        /// <summary>
        /// Only writes the order file; the console program runs in the list overload of Send.
        /// </summary>
        protected override IEnumerable<OrderResult> Send(TransferOrderDto order)
        {
            PrepareSend(order, false);
            return null;
        }

        /// <summary>
        /// Serializes one order into "out" under its distributor order number. keepOrderNumber is
        /// handed to Serialize: CheckStatus passes true and Send passes false.
        /// </summary>
        private void PrepareSend(TransferOrderDto order, bool keepOrderNumber)
        {
            // A missing console program is raised as a ProviderException before any file is
            // written.
            if(string.IsNullOrEmpty(SendOutExe) || !File.Exists(SendOutExe))
            {
                throw new ProviderException("Alliance: Soubor SendOut.exe nenalezen");
            }

            if (order != null)
            {
                string export;
                try
                {
                    // A serialization failure is reported for the order through OrderHandler with
                    // a false flag, and no file is written for it.
                    export = Serialize(order, TransferRep, null, keepOrderNumber);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Serialization error");
                    OrderHandler.PerformAction(order, ExportAction.ExportToDistributor, e.Message, false);
                    return;
                }

                var filename = GetOrderFileName(order.DistributorOrderNumber);
                // An existing file with the same number is logged and then overwritten.
                if (File.Exists(filename))
                {
                    Log.Warning("{Name}: Order file: '{File}' already exists!", Name, filename);
                }
                File.WriteAllText(filename, export, Enc);
            }
        }

        /// <summary>
        /// In bulk mode every order is both matched against replies and reported as exported when
        /// it gets no other result.
        /// </summary>
        protected override IEnumerable<OrderResult> BulkSend(List<TransferOrderDto> orders)
        {
            return Send(orders, orders);
        }

        /// <summary>
        /// Runs the console program once and collects results. ordersToMatch are the orders that
        /// leftover or reply files may refer to. exportedOrders are the ones reported as Exported
        /// when nothing else was recorded for them.
        /// </summary>
        private List<OrderResult> Send(List<TransferOrderDto> ordersToMatch, List<TransferOrderDto> exportedOrders)
        {

            if (string.IsNullOrEmpty(SendOutExe) || !File.Exists(SendOutExe))
            {
                throw new ProviderException("Alliance: Soubor SendOut nenalezen");
            }
            var proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = SendOutExe;
            proc.StartInfo.WorkingDirectory = SendOutPath;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.CreateNoWindow = true;
            proc.EnableRaisingEvents = true;
            Log.Debug("Starting console export");
            proc.Start();
            // Waits up to 60,000 ms; on timeout the process is killed and everything still in
            // "out" is taken as unsent.
            var exited = proc.WaitForExit(1000 * 60);
            var defects = new List<OrderResult>();
            if (!exited)
            {
                Log.Warning("SendOut process has to be killed");
                proc.Kill();
                // Every leftover file is deleted. An order whose DistributorOrderNumber equals a
                // leftover file name without extension, e.g. "12345678" for "12345678.OBJ", gets a
                // Failed result. The loop below logs every leftover number, matched or not.
                var unsent = Directory.GetFiles(Path.Combine(SendOutPath, "out"));
                foreach (var file in unsent)
                {
                    Log.Warning("Cleaning up unsent order {File}", Path.GetFileName(file));
                    File.Delete(file);
                }
                var notSent = unsent.Select(Path.GetFileNameWithoutExtension).ToList();
                defects.AddRange(ordersToMatch.Where(o => notSent.Contains(o.DistributorOrderNumber))
                    .Select(o => new OrderResult(o, OrderResultStatus.Failed, "Chyba v komunikaci se vzdáleným serverem", false)));
                foreach (var num in notSent)
                {
                    Log.Warning("Reported unsent unknown order {No}", num);
                }
            }
            // Each reply file in "in" is parsed against ordersToMatch, and files that fail to
            // parse add nothing.
            var files = Directory.GetFiles(Path.Combine(SendOutPath, "in"));
            defects.AddRange(files.Select(f => ParseResponseFile(f, ordersToMatch))
                .Where(er => er != null));
            // Runs last so that an order which already has a failure or reply result is not also
            // reported as exported.
            defects.AddRange(exportedOrders.Where(o => defects.All(d => d.Order.Id != o.Id)).Select(o => new OrderResult(o, OrderResultStatus.Exported)));

            return defects;
        }

        /// <summary>
        /// Reads a reply with the provider's Enc encoding and parses it with the base overload. The
        /// file is deleted only after a successful parse. On any exception the error is logged,
        /// null is returned and the file stays in "in", so the next run reads it again.
        /// </summary>
        private OrderResult ParseResponseFile(string filename, List<TransferOrderDto> orders)
        {
            try
            {
                var response = File.ReadAllText(filename, Enc);
                var result = ParseResponseFile(Path.GetFileName(filename), response, orders);
                File.Delete(filename);
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to parse defect {File}", filename);
                return null;
            }
        }

        private string GetOrderFileName(string orderNumber)
        {
            // For order number "12345678" this gives SendOutPath\out\12345678.OBJ; Send relies on
            // the name without extension being the order number.
            return Path.Combine(SendOutPath, "out", orderNumber + ".OBJ");
        }

        /// <summary>
        /// Writes the stock of every distributor, taken from the cache or loaded fresh, as
        /// semicolon-separated lines after a header. With no stock file only the header is written.
        /// </summary>
        public async Task ExportProducts(string filename, CancellationToken ct)
        {
            var stocks = GetStockInfo();
            await using TextWriter tw = new StreamWriter(filename, false, Encoding.UTF8);
            await tw.WriteLineAsync("ProductId;DistributorId;Stock");
            foreach (var stock in stocks)
            {
                tw.WriteLine("{0};{1};{2}", stock.ProductId, stock.DistributorId, stock.Stock);
            }
        }

        public Task ExportCustomers(string filename, CancellationToken ct)
        {

            var doc = ReadCustomerFile();
            using TextWriter tw = new StreamWriter(filename, false, Encoding.UTF8);
            // When no customer export exists, the output file contains only "File not found".
            if (doc == null)
            {
                tw.WriteLine("File not found");
                return Task.CompletedTask;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same lookup as LoadStockFile, using CustomerFilePattern: today's file first, then the
        /// greatest matching name. Returns null when nothing matches. Directory.GetFiles throws if
        /// the directory itself does not exist.
        /// </summary>
        private XDocument ReadCustomerFile()
        {
            
                var pattern = string.Format(CustomerFilePattern, DateTime.Today);
                var dir = Path.GetDirectoryName(pattern);
                Log.Information("Searching for pattern {0} at dir {1}", pattern, dir);
                var filePattern = Path.GetFileName(pattern);
                var filenames = Directory.GetFiles(dir, filePattern);
                if (!filenames.Any())
                {
                    Log.Verbose("File pattern: '{0}' was not found, trying any previous file", pattern);
                    pattern = string.Format(CustomerFilePattern, "*");
                    filePattern = Path.GetFileName(pattern);
                    filenames = Directory.GetFiles(dir, filePattern);
                    if(!filenames.Any())
                    {
                        Log.Information("No previous file with pattern: '{0}' at dir '{1}' was found", filePattern, dir);
                        return null;
                    }
                }

                var filename = filenames
                    .OrderByDescending(f => f)
                    .First();

                Log.Information("Loading file {0}", filename);
                return XDocument.Load(filename);
        }

        /// <summary>
        /// Distributor order numbers are limited to 8 characters and recorded on the given order.
        /// The number becomes the file name written to "out".
        /// </summary>
        protected override string GetNextOrderNumber(Guid distributorId, Guid orderId)
        {
            return OrderService.GetNextDistributorOrderNumber(
                distributorId: distributorId,
                writeToOrderId: orderId,
                maxNumberLength: 8);
        }
    }
}
