/*
 * Imports production prices from an MDM REST feed and turns them into product price records.
 * GatherData downloads a JSON file, using the last-access token, unless a run already happened
 * today. It flattens each entry of the "PRICES" array into a string dictionary and stores the rows
 * as a process file. ValidateStructure later fills the lookup dictionaries that Read needs, so it
 * has to run first. Read keeps only current rows, then builds or updates ProductPriceVO objects
 * keyed by a composite string, and Convert marks each as insert or update. Finished writes today's
 * date as the next token.
 */
using System;
using Serilog;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TelsaVio.Core.Objects.StaticLists;
using System.Data;
using System.Configuration;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Values.Finance;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Cyrora
{
    public class MdmPrices : BaseFileInputProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<MdmPrices>();
        /// <summary>
        /// The ProductionPrice type resolved in InitDictionaries and given to every newly created
        /// price.
        /// </summary>
        private ProductPriceTypeVO priceType;
        private Dictionary<string, ProductGeoUnitVO> ProductGeoUnits { get; set; }
        /// <summary>
        /// Fills the lookup dictionaries after Deserialize; Read indexes them without null checks,
        /// so it depends on this call.
        /// </summary>
        public override void ValidateStructure()
        {
            Deserialize();
            InitDictionaries();
        }

        /// <summary>
        /// Keyed by the country's IdNo2 and compared ignoring case; Read matches the feed's
        /// COUNTRY_NAME against it.
        /// </summary>
        private Dictionary<string, TelsaVio.Core.Values.GeoUnitVO> GeoUnits   { get; set; }
       
        /// <summary>
        /// Keyed by the uppercase composite Idno1. It holds the stored prices, and Convert adds
        /// each price converted in this run.
        /// </summary>
        private Dictionary<string, ProductPriceVO>  ProductPrices { get; set; }
        private Dictionary<string, ProductVO> Products { get; set; }
        private Dictionary<string, CurrencyVO> Currencies { get; set; }

        private const string User = "mdm-data-import";
        private void InitDictionaries()
        {
            Log.Information("Start MDM Prices");
            // Takes the first ProductionPrice type and fails fast if none is configured, because
            // every new price needs a type.
            priceType = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.ProductPrice, true).Where(p => p.TypeKey == "ProductionPrice").Select(x => new ProductPriceTypeVO(x.Id)).FirstOrDefault();
            if (priceType == null)
                throw new ArgumentException("Type ProductionPrice is not specified in T0023");

            // ToDictionary throws if two stored prices share an Idno1, and its keys compare
            // case-sensitively against the uppercase keys built by GetProductPriceKey.
            ProductPrices = ProductPriceDO.Instance.ListAll().ToDictionary(x => x.Idno1, x => x);
           
            GeoUnits = new Dictionary<string, TelsaVio.Core.Values.GeoUnitVO>(StringComparer.InvariantCultureIgnoreCase);
            // Currency codes match case-sensitively, unlike countries, so "eur" is skipped when
            // the list holds "EUR".
            Currencies = CurrencySL.Instance.List.ToDictionary(x => x.Code, x => x);

            foreach (var geoUnit in GeoUnitDO.Instance.List(TelsaVio.Core.Values.GeoUnitVO.GeoUnitType.Country))
            {
                // Uses the indexer rather than Add, so a repeated IdNo2 overwrites the earlier
                // country instead of throwing.
                GeoUnits[geoUnit.IdNo2] = geoUnit;
            }


            // Keyed by IdNo1, which Read compares with SKU_ID; a duplicate IdNo1 throws here.
            Products = ProductSL.Instance.ListAll().ToDictionary(x => x.IdNo1, x => x);

            Log.Information("End Init MDM Prices");
        }

        public override IEnumerable<Object> Read()
        {
            var data = Deserialize();
            // One timestamp for the whole run, used as both created and changed date on every
            // record.
            var start = DateTime.Now;


            Log.Information("MDM Prices Count: {0}", data.Count());
            string s = null;
            foreach (var productPrice in data)
            {
                s = JsonConvert.SerializeObject(productPrice.Data, Newtonsoft.Json.Formatting.None);
                if (s != null)
                {
                    string logProductPriceMessage = "Processing product price {0}";
                    Log.Debug(logProductPriceMessage, s);
                }

                string cogType = productPrice.Data["COG_TYPE"];
                // Only rows whose COG_TYPE equals "Current", ignoring case, are priced; all other
                // cost types are skipped.
                if (string.Compare(cogType, "Current", true, CultureInfo.InvariantCulture) != 0)
                    continue;

                ProductPriceVO apvo = null;

                var countryName = productPrice.Data["COUNTRY_NAME"];

                if (!GeoUnits.ContainsKey(countryName))
                {
                    Log.Information("Country {0} is not supported", countryName);
                    continue;
                }

                var geoUnit = GeoUnits[countryName];

                var skuId = productPrice.Data["SKU_ID"];
                var currencyCode = productPrice.Data["CURRENCY_CODE"];

                if (!Currencies.ContainsKey(currencyCode))
                {
                    Log.Information("CurrencyCode {0} is not supported", currencyCode);
                    continue;
                }

                // A missing or unparsable date becomes DateTime.MaxValue and does not stop the
                // import, so it also ends up in the key.
                var validFrom = GetDate(productPrice, "ACTIVE_FROM");
                var validTo = GetDate(productPrice, "ACTIVE_TO");

                // The key includes ValidFrom, so each new active-from date creates a separate
                // price rather than updating the old one.
                var key = GetProductPriceKey(geoUnit.Id, skuId, currencyCode, cogType, validFrom);

                Products.TryGetValue(skuId, out ProductVO product);
                if (product == null)
                {
                    Log.Information("Product {0} not found by IdNo1", skuId);
                    continue;
                }

                // An existing price is reused and mutated, keeping its type, country, product and
                // currency; only the fields below are overwritten.
                if (ProductPrices.TryGetValue(key, out apvo) == false)
                {
                    Log.Information("Product price key {0} not found, creating a new ", key);

                    apvo = new ProductPriceVO();
                    apvo.CreatedDate = start;
                    apvo.CreatedUser = User;
                    apvo.Idno1 = key;
                    apvo.ValidFrom = validFrom;
                    apvo.Type = priceType;
                    apvo.GeoUnit = geoUnit;
                    apvo.Product = product;
                    apvo.Currency = currencyCode;
                }
                apvo.ValidFrom = validFrom;
                apvo.ValidTo = validTo;
                apvo.Flag = productPrice.Data["FLAG"];
                apvo.ChangedDate = start;
                apvo.ChangedUser = User;
                // GetAmount throws on a sign, a thousands separator or whitespace, which aborts
                // the rest of the enumeration.
                apvo.Price = GetAmount(productPrice.Data["COG"]);

                Log.Debug("Returning product prices '{0}'", JsonConvert.SerializeObject(apvo, Newtonsoft.Json.Formatting.None));
                yield return apvo;
            }
        }

        /// <summary>
        /// Returns DateTime.MaxValue, after logging the whole row, when the key is absent or its
        /// text fails invariant-culture parsing.
        /// </summary>
        private DateTime GetDate(GenericDto productPrice, string key)
        {
            var p = JsonConvert.SerializeObject(productPrice.Data, Newtonsoft.Json.Formatting.None);
            if (!productPrice.Data.ContainsKey(key))
            {
                Log.Warning("GetDate cannot find key: {0} in {1}", key, p);
                return DateTime.MaxValue;
            }

            if (!DateTime.TryParse(productPrice.Data[key], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d))
            {
                Log.Warning("GetDate parse date: {0} in {1}({2})", productPrice.Data[key], p, key);
                return DateTime.MaxValue;
            }

            return d;
        }

        private decimal GetAmount(string amount)
        {
            // AllowDecimalPoint alone accepts "12.50" but rejects "-1", "1,200", "1e3" and " 5".
            return decimal.Parse(amount, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Joins the parts with "+" and uppercases the result, so the Guid, SKU "ab12" and
        /// "Current" appear as upper-case text, e.g. "&lt;GUID&gt;+AB12+EUR+CURRENT+&lt;date&gt;".
        /// The "u" format keeps second precision and writes a trailing "Z" without converting the
        /// time.
        /// </summary>
        private string GetProductPriceKey(Guid idCountry, string skuId, string currencyCode, string cogType, DateTime activeFrom)
        {
            return string.Format("{0}+{1}+{2}+{3}+{4:u}",
                idCountry, skuId, currencyCode, cogType, activeFrom).ToUpperInvariant();
        }

        public override ExportRecord Convert(object record)
        {
            if (record is ProductPriceVO price)
            {
                // count++ yields the old value, so the log fires on records 1, 501, 1001 and so
                // on.
                if (count++ % 500 == 0)
                {
                    Log.Information("MDM Price: {0}, SKU ID: '{1}'", count, price.Idno1);
                }
                var rec = new ExportRecord<ProductPriceVO>
                {
                    ProcessFileId = LocalFileId,
                    DalnetixId = price.Id,
                    ExternalId = price.Idno1,
                    Object = price,
                    Status = !ProductPrices.ContainsKey(price.Idno1) ? RecordStatus.Insert : RecordStatus.Update,
                    BeType = 606
                };

                // Registering the key makes a later record with the same key in this run report
                // Update instead of Insert.
                ProductPrices[price.Idno1] = price;

                return rec;
            }

            return null;
        }
        const string T99Key = "MDM_PRICE_UPDATE";

        public override void Finished()
        {
            base.Finished();

            // The token is today's date plus the fixed suffix "000001". PrepareDataJson reads it
            // back and places it in the API URL on the next run.
            string now = string.Format("{0:yyyyMMdd}000001", DateTime.Today);
            SystemInfoDO.Instance.updateKeyValue(T99Key, now);
            Log.Information("MDM Price Last Access: '{0}'", now);

        }

        private int count;

        const string SheetName = "Data";
        public override void GatherData()
        {
            // Returns when HasRunToday, which is given the stored token, reports a run today.
            if (HasRunToday("MDM Prices", () => MdmProducts.GetLastupdateRestToken(T99Key)))
                return;
            string fileName = GetFilename();

            var productPrices = PrepareDataJson(fileName);
            // Null means download-only mode, so no process file is stored.
            if (productPrices == null)
                return;

            // Stores the flattened rows under the ACT_MDM_PRICE file type for the later Read pass.
            ProcessFileBO.Insert(GetFileTypeId("ACT_MDM_PRICE"), fileName, DateTime.Now, null, Serialize(productPrices.ToList()), "data-import");

        }


        private string GetFilename()
        {
            // Defaults to a system temp file; when MdmImportTempFolder is set, a timestamped name
            // in that folder is used instead.
            var fileName = System.IO.Path.GetTempFileName();
            var folder = ConfigurationManager.AppSettings["MdmImportTempFolder"];
            if (!string.IsNullOrEmpty(folder))
            {
                fileName = System.IO.Path.Combine(folder, string.Format("MdmPrices_{0}.json", DateTime.Now.ToString("yyyyMMdd_HHmmss")));
            }

            return fileName;
        }


        private IEnumerable<GenericDto> PrepareDataJson(string fileName)
        {
            var productPrices = new List<GenericDto>();
            string request_token;

            request_token = MdmProducts.GetLastupdateRestToken(T99Key);
            Log.Information("Using MDM Price Last Access: '{0}'", request_token);
            var client = new MdmWebClient();

            // The MdmPriceApi setting is a format string whose {0} receives the last-access token.
            var api = string.Format(ConfigurationManager.AppSettings["MdmPriceApi"], request_token);
            Log.Information("MDM Price Load: '{0}' to '{1}'", api, fileName);
            client.DownloadFile(api, fileName);


            var configtoolFile = ConfigurationManager.AppSettings["OnlyDownloadMDMFile"];
            // With OnlyDownloadMDMFile set to "1" the file is kept and null is returned before any
            // parsing.
            if (configtoolFile != null && configtoolFile == "1")
            {
                Log.Information("Configured to download only MDM File to '{0}'. Exiting", fileName);
                return null;
            }

            using (StreamReader file = File.OpenText(fileName))
            {
                // The root must be an object holding a "PRICES" array of objects; otherwise the
                // casts throw.
                foreach (var jentry in ((JObject)JToken.ReadFrom(new JsonTextReader(file)))["PRICES"])
                {
                    var entry = (JObject)jentry;


                    var dto = new GenericDto();
                    foreach (var p in entry.Properties())
                    {
                        // Dates and floats are written with the invariant culture so GetDate and
                        // GetAmount, which also parse invariantly, read them back.
                        switch (p.Value.Type)
                        {
                            case JTokenType.Date:
                                dto.Data[p.Name] = ((DateTime)p.Value).ToString(CultureInfo.InvariantCulture);
                                break;
                            case JTokenType.Float:
                                dto.Data[p.Name] = ((decimal)p.Value).ToString(CultureInfo.InvariantCulture);
                                break;

                            default:
                                dto.Data[p.Name] = p.Value.ToString();
                                break;
                        }

                    }

                    // This unbraced if governs only the Add: rows lacking SKU_ID or COUNTRY_NAME
                    // are dropped.
                    if(string.IsNullOrEmpty(dto.Data["SKU_ID"]) == false &&
                        string.IsNullOrEmpty(dto.Data["COUNTRY_NAME"]) == false)
                   
                    productPrices.Add(dto);
                }
            }

            var del = ConfigurationManager.AppSettings["DeleteMDMFile"];
            // The file is deleted when DeleteMDMFile is missing or "1"; any other value keeps it.
            if (del == null || del == "1")
            {
                Log.Information("MDM Price Temporary file deleted: '{0}' ", fileName);
                File.Delete(fileName);
            }
            else
            {
                Log.Information("MDM Price Temporary file left undeleted: '{0}' ", fileName);
            }

            return productPrices;
        }

        /// <summary>
        /// Reads the "Data" sheet of the configured Excel file as strings, cell by cell, applying
        /// the same SKU_ID and COUNTRY_NAME filter as the JSON path.
        /// </summary>
        private IEnumerable<GenericDto> PrepareData()
        {
            var productPrices = new List<GenericDto>();
            var file = ExcelUtil.Read(ConfigurationManager.AppSettings["CyroraMdmPricesExcelPath"], SheetName, null);
            foreach (DataRow row in file.Rows)
            {
                var dto = new GenericDto();
                foreach (DataColumn column in file.Columns)
                {
                    dto.Data[column.ColumnName] = row[column.ColumnName].ToString();
                }
                if (!string.IsNullOrEmpty(dto.Data["SKU_ID"]) && !string.IsNullOrEmpty(dto.Data["COUNTRY_NAME"]))
                {
                    productPrices.Add(dto);
                }
                
            }

            
            return productPrices;
        }
    }
}
