using System;
using System.Net.Http;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Linq;
using System.IO;
using Serilog;
using HtmlAgilityPack;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Export.Contract;
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    public class GehePdk : PdkBridge, IStockProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<GehePdk>();
        private const string CachePrefix = "GehePdk";
        private const string TestInstitutionCode = "531010316";
        private readonly HttpClient _webClient;
        protected string ClientsFile { get; set; }
        protected IMaintainDistributorService DistributorService { set { } }
        protected string StockInstitionCode { set { } }
        private readonly Guid[] _warehousesIds = { AbstractEnumerationTable<Distributors, DistributorDto>.ET["GEHE_PRAHA"].Id,
                                                   AbstractEnumerationTable<Distributors, DistributorDto>.ET["GEHE_BRNO"].Id,
                                                   AbstractEnumerationTable<Distributors, DistributorDto>.ET["GEHE_OSTRAVA"].Id };

        public GehePdk()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip,
                AllowAutoRedirect = true,
                CookieContainer = new System.Net.CookieContainer(),
                UseCookies = true
            };
            _webClient = new HttpClient(handler)
            {
                BaseAddress = new Uri(
                "https://www.viapharma.cz/")
            };
        }

        protected override IEnumerable<OrderResult> Send(TransferOrderDto order)
        {
            var ws = CreateService();
            if (order == null)
            {
                // ping
                return new[] { "GE_PR", "GE_BR", "GE_OV" }.SelectMany(b => SendData(ws, b, null, null) ?? new List<OrderResult>());
            }

            if (string.IsNullOrEmpty(order.DistribInstCode))
            {
                // distributor is missing, don't send anything
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, "Chybějící zákaznické číslo");
                return null;
            }

            var client = GetClient(order.DistribInstCode, out string errMsg);
            if (client == null)
            {
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, errMsg);
                return null;
            }

            FileData file;
            List<OrderResult> results;
            try
            {
                file = PrepareOrderFile(order, client.CommunicationId);
            }
            catch (Exception ex)
            {
                OrderHandler.PerformAction(order, ExportAction.FailedOrder, ex.Message);
                return null;
            }

            results = SendData(ws, client.BranchCode, file, order);
            if (!results.Any(d => d.Order.Id == order.Id))
            {
                // service didn't return response for message, it is probably already registered
                results.Add(new OrderResult(order, OrderResultStatus.Exported));
            }

            return results;
        }

        private OrderServiceSoapClient CreateService()
        {
            // vynucene HTTPS, url settings v exportu neni zalozene na DistributorService
            if (Url.StartsWith("http://"))
            {
                Url = Url.Replace("http://", "https://");
            }

            var ws = new OrderServiceSoapClient(OrderServiceSoapClient.EndpointConfiguration.OrderServiceSoap, Url);
            var binding = ws.Endpoint.Binding;
            binding.ReceiveTimeout = binding.CloseTimeout = binding.OpenTimeout = binding.SendTimeout = TimeSpan.FromMinutes(2);
            if (!WakeUpServer(Url))
            {
                throw new System.Net.WebException("Unable to contact remote server");
            }

            return ws;
        }

        private List<GeheClient> GetClientInfo()
        {
            var clients = CacheService.Get<List<GeheClient>>("GehePdk_Clients");
            if (clients == null)
            {
                using (var reader = new StreamReader(ClientsFile))
                {
                    string[] titles = reader.ReadLine().Split(';').Select(x => x.ToUpperInvariant())
                        .ToArray();
                    clients = new List<GeheClient>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var values = line.Split(';');
                        var client = new GeheClient();
                        for (var i = 0; i < values.Length; i++)
                        {
                            switch (titles[i])
                            {
                                case "ID": client.Id = values[i].TrimStart('0'); break;
                                case "NAZEV": client.Name = values[i]; break;
                                case "ULICE": client.Street = values[i]; break;
                                case "OBEC": client.City = values[i]; break;
                                case "PSC": client.ZipCode = values[i]; break;
                                case "KOMUNIKACE": case "KMOMUNIKACE": client.CommunicationId = values[i]; break;
                                case "POBOCKA": client.BranchName = values[i]; break;
                                case "BRANCHOFFICE": client.BranchCode = values[i]; break;
                            }
                        }

                        // may contain duplicates
                        if (!clients.Any(gc => gc.Id == client.Id && gc.BranchCode == client.BranchCode && gc.BranchName == client.BranchName && gc.Name == client.Name && gc.Street == client.Street && gc.City == client.City && gc.ZipCode == client.ZipCode && gc.CommunicationId == client.CommunicationId))
                        {
                            clients.Add(client);
                        }
                    }
                }
                CacheService.Add(clients, "GehePdk_Clients", DateTimeOffset.Now.AddHours(6));
            }

            return clients;
        }

        public void ExportCustomers(string filename)
        {
            File.Copy(ClientsFile, filename);
        }

        private static string GetWarehouseKey(string code)
        {
            switch (code)
            {
                case "GE_PR":
                    return "GEHE_PRAHA";
                case "GE_BR":
                    return "GEHE_BRNO";
                case "GE_OV":
                    return "GEHE_OSTRAVA";
                default:
                    return null;
            }
        }

        private List<OrderResult> SendData(OrderServiceSoapClient ws, string branchKey, FileData file, TransferOrderDto orderToBeSent)
        {
            // send one file to remote server (file = null, means request of responses alone)
            // return content of all files sent by serer
            var requestData = new RequestData()
            {
                Sender = "Dalnetix",
                SenderVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                RequestUID = $"{DateTime.Now:yyyyMMddHHmmssffff}",
                BranchOffice = branchKey,
                PharmacyId = "welvolor",
                FilesForDistributor = file == null ? Array.Empty<FileData>() : new[] { file }
            };
            Log.Information("Begin PdkBridge request to url: '{0}', branch office: '{1}', UID: '{2}', sending {3} file(s)", ws.Endpoint.Address, requestData.BranchOffice, requestData.RequestUID, requestData.FilesForDistributor?.Length ?? 0);

            ResponseData responseData;
            try
            {
                responseData = ws.ServiceRequest(requestData);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "{0}: Connection to server failed", Name);
                return orderToBeSent == null ? null : new List<OrderResult> { new OrderResult(orderToBeSent, OrderResultStatus.Failed) };
            }

            if (responseData.Messages != null)
            {
                foreach (var message in responseData.Messages)
                {
                    Log.Information("Request UID: '{0}' returned message code: '{1}', text: '{2}'", requestData.RequestUID, message.Code, message.Text);
                }
            }

            var results = new List<OrderResult>();
            while (responseData.FilesForClient != null && responseData.FilesForClient.Length != 0)
            {
                // process all processable files, then accept them on server
                var filesAccepted = new List<FileName>();
                foreach (var resFile in responseData.FilesForClient)
                {
                    if (resFile.MD5.ToLowerInvariant() != ComputeMD5Hash(resFile.Data))
                    {
                        Log.Warning("PdkBridge received corrupted file Name: '{0}', UID: '{1}' from request UID: '{2}'", resFile.Name, resFile.UID, requestData.RequestUID);
                        continue;
                    }

                    var orders = new List<TransferOrderDto>();
                    if (orderToBeSent != null)
                    {
                        orders.Add(orderToBeSent);
                    }

                    OrderResult orderResult;
                    try
                    {
                        orderResult = ParseResponseFile(resFile, orders);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Can't parse defect file");
                        continue;
                    }

                    if (orderResult != null)
                    {
                        results.Add(orderResult);
                    }
                    filesAccepted.Add(new FileName { Name = resFile.Name, UID = resFile.UID });
                }

                if (filesAccepted.Count <= 0)
                {
                    break;
                }

                // send back acceptance of downloaded files and get next batch
                requestData.RequestUID = $"{DateTime.Now:yyyyMMddHHmmssffff}";
                requestData.FilesForDistributor = null;
                requestData.FilesAcceptedByClient = filesAccepted.ToArray();
                Log.Information("Accepting {0} file(s) from request UID: '{1}'", filesAccepted.Count, requestData.RequestUID);

                try
                {
                    responseData = ws.ServiceRequest(requestData);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "{0}: Connection to server failed", Name);
                    break;
                }

                if (responseData.Messages != null)
                {
                    foreach (var message in responseData.Messages)
                    {
                        Log.Information("Request UID: '{0}' returned message code: '{1}', text: '{2}'", requestData.RequestUID, message.Code, message.Text);
                    }
                }
            }

            return results;
        }

        private GeheClient GetClient(string clientId, out string errMsg)
        {
            var distribCode = clientId.TrimStart('0');
            var matching = GetClientInfo().Where(c => c.Id == distribCode).Take(2).ToList();
            switch (matching.Count)
            {
                case 0:
                    errMsg = "Neznámé zákaznické číslo";
                    return null;
                case 1:
                    errMsg = null;
                    return matching[0];
                default:
                    errMsg = "Zákaznické číslo je definováno vícenásobně";
                    return null;
            }
        }

        protected FileData PrepareOrderFile(TransferOrderDto order, string institutionCode = null)
        {
            var content = new FileData();
            var serializedOrder = Serialize(order, null, institutionCode, false);
            content.Data = Enc.GetBytes(serializedOrder);
            content.Name = string.Format("{0}.OBJ", order.DistributorOrderNumber);
            content.Type = ".OBJ";
            content.UID = order.Id.ToString();
            content.MD5 = ComputeMD5Hash(content.Data);
            Log.Debug("PdkBridge: prepared file '{0}' for send with content\n{1}\n***END***", content.Name, serializedOrder);
            return content;
        }

        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            if (distributorInstitutionCode == null)
            {
                Log.Information("Can't find distribution center without institution code");
                return null;
            }
            const string customerCacheKey = "GehePdk_Customer_";

            var warehouse = CacheService.Get<DistributorDto>(customerCacheKey + distributorInstitutionCode);
            if (warehouse == null)
            {
                var client = GetClient(distributorInstitutionCode, out var errMsg);
                if (client != null)
                {
                    warehouse = AbstractEnumerationTable<Distributors, DistributorDto>.ET.FindByKey(GetWarehouseKey(client.BranchCode)) ?? new DistributorDto();
                    CacheService.Add(warehouse, customerCacheKey + distributorInstitutionCode, DateTimeOffset.Now.AddHours(6));
                }
            }

            return (warehouse == null || warehouse.Id == Guid.Empty) ? new Guid?() : warehouse.Id;
        }

        private OrderResult ParseResponseFile(FileData file, List<TransferOrderDto> orders)
        {
            var data = DeserializeFile(file.Data);
            return ParseResponseFile(file.Name, data, orders);
        }

        protected override bool IsValidDistributorInstitutionCode(TransferOrderDto order, out string errMsg)
        {
            return GetClient(order.DistribInstCode, out errMsg) != null;
        }

        protected string WebUsername { get; set; }
        protected string WebPassword { get; set; }
        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            if (string.IsNullOrWhiteSpace(WebUsername))
            {
                Log.Warning("Stocks unavailable, portal access not configured");
                return new List<StockInfoDto>();
            }
            var stocks = noCache ? null : CacheService.Get<List<StockInfoDto>>("GehePdk_StockInfo");
            if (stocks == null)
            {
                try
                {
                    var date2 = DateTime.Now.ToUtc();
                    stocks = GetStocks().Result.GroupBy(s => new { s.ProductId, s.DistributorId }).Select(g => {
                        return new StockInfoDto
                        {
                            Date = date2,
                            DistributorId = g.Key.DistributorId,
                            ProductId = g.Key.ProductId,
                            Stock = g.Sum(x => x.Stock)
                        };
                    }).ToList();

                    CacheService.Add(stocks, "GehePdk_StockInfo", DateTimeOffset.Now.AddMinutes(30));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Unable to get stocks");
                }
            }
            return stocks;
        }

        private async System.Threading.Tasks.Task<List<StockInfoDto>> GetStocks()
        {
            var form = await GetForm();

            // login
            form["ctl00$Login1$UserName"] = WebUsername;
            form["ctl00$Login1$Password"] = WebPassword;
            form["__EVENTTARGET"] = "ctl00$Login1$LoginButton";
            await PostForm(form);

            // load report
            var reportDoc = await GetDoc("Reporting/Reporting.aspx?a=all");

            var ret = new List<StockInfoDto>();
            // 0 _ a. zkr. pisma, 1 _ nazev, 2 _ latka, 3 _ baleni, 4 _ praha, 5 _ brno, 6 _ ostrava. 7 _ pardubice, 8 - olomouc, 9-zlin, 10 _ nemocnice.
            foreach (var reportRow in reportDoc.SelectNodes("//table[@class='gridview']/tbody/tr"))
            {
                var details = reportRow.SelectNodes("td");
                var name = details[1].InnerText;
                var pdk = details[1].FirstChild.GetAttributeValue("title", string.Empty).Split(',').FirstOrDefault(x => x.Contains("PDK"))?.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                if (string.IsNullOrWhiteSpace(pdk))
                {
                    Log.Information("Product {Name} without PDK code", name);
                    continue;
                }
                var product = AbstractEnumerationTable<Dalnetix.Product.Service.Contract.ET.Products, Dalnetix.Product.Service.Contract.Dto.ProductDto>.ET.FirstOrDefault(p => p.Ean == pdk);
                if (product == null)
                {
                    Log.Information("Product {Name} not found by PDK", name);
                    continue;
                }
                for (int i = 0; i < _warehousesIds.Length; i++)
                {
                    ret.Add(new StockInfoDto
                    {
                        ProductId = product.Id,
                        DistributorId = _warehousesIds[i],
                        Stock = int.Parse(details[i + 4].InnerText)
                    });
                }
            }

            return ret;
        }

        private async System.Threading.Tasks.Task<Dictionary<string, string>> GetForm(string url = "")
        {
            return (await GetDoc(url)).SelectSingleNode("//form[@name='form1']").SelectNodes("//input").ToDictionary(i => i.GetAttributeValue("name", ""), i => i.GetAttributeValue("value", ""));
        }

        private async System.Threading.Tasks.Task<HtmlNode> GetDoc(string url)
        {
            Log.Information("GET {Url}", url);
            var doc = new HtmlDocument();
            doc.Load(await _webClient.GetStreamAsync(url));
            return doc.DocumentNode;
        }

        private async System.Threading.Tasks.Task PostForm(Dictionary<string, string> data, string url = "")
        {
            var content = new FormUrlEncodedContent(data);
            Log.Information("POST {Url}", url);
            var response = await _webClient.PostAsync(url, content);
            if (!response.IsSuccessStatusCode)
            {
                string content2;
                try
                {
                    content2 = await response.Content.ReadAsStringAsync();
                }
                catch
                {
                    content2 = null;
                }
                Log.Error("Unable to send data {StatusCode}, {Message}", response.StatusCode, content2);
                throw new HttpRequestException("Request failed");
            }
        }
    }

    [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://www.temporarynamespace.org")]
    public class RequestData
    {

        private string senderField;

        private string senderVersionField;

        private string icField;

        private string pharmacyIdField;

        private string branchOfficeField;

        private string requestUIDField;

        private FileData[] filesForDistributorField;

        private FileName[] filesAcceptedByClientField;

        [XmlElement(Order = 0)]
        public string Sender
        {
            get
            {
                return this.senderField;
            }
            set
            {
                this.senderField = value;
            }
        }

        [XmlElement(Order = 1)]
        public string SenderVersion
        {
            get
            {
                return this.senderVersionField;
            }
            set
            {
                this.senderVersionField = value;
            }
        }

        [XmlElement(Order = 2)]
        public string IC
        {
            get
            {
                return this.icField;
            }
            set
            {
                this.icField = value;
            }
        }

        [XmlElement(Order = 3)]
        public string PharmacyId
        {
            get
            {
                return this.pharmacyIdField;
            }
            set
            {
                this.pharmacyIdField = value;
            }
        }

        [XmlElement(Order = 4)]
        public string BranchOffice
        {
            get
            {
                return this.branchOfficeField;
            }
            set
            {
                this.branchOfficeField = value;
            }
        }

        [XmlElement(Order = 5)]
        public string RequestUID
        {
            get
            {
                return this.requestUIDField;
            }
            set
            {
                this.requestUIDField = value;
            }
        }

        [XmlArray(Order = 6)]
        [XmlArrayItem("File")]
        public FileData[] FilesForDistributor
        {
            get
            {
                return this.filesForDistributorField;
            }
            set
            {
                this.filesForDistributorField = value;
            }
        }

        [XmlArray(Order = 7)]
        [XmlArrayItem("File")]
        public FileName[] FilesAcceptedByClient
        {
            get
            {
                return this.filesAcceptedByClientField;
            }
            set
            {
                this.filesAcceptedByClientField = value;
            }
        }
    }

    [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.1")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://www.temporarynamespace.org")]
    public class FileData
    {

        private string nameField;

        private byte[] dataField;

        private string uIDField;

        private string mD5Field;

        private string typeField;

        [XmlElement(Order = 0)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        [XmlElement(Order = 2)]
        public string UID
        {
            get
            {
                return this.uIDField;
            }
            set
            {
                this.uIDField = value;
            }
        }

        [XmlElement(Order = 3)]
        public string MD5
        {
            get
            {
                return this.mD5Field;
            }
            set
            {
                this.mD5Field = value;
            }
        }

        [XmlElement(Order = 4)]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }
    internal class GeheClient
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public string CommunicationId { get; set; }
        public string BranchName { get; set; }
        public string BranchCode { get; set; }
    }
}
