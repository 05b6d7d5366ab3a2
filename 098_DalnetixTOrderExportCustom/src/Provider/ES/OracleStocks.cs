/*
 * Reads stock snapshots delivered as XML over SFTP and turns them into per-product StockInfoDto
 * records. GetStockInfo opens a session to the main server and, when CanaryFtpHost is set, to a
 * second one. On each server DownloadLastStockFromFtp prunes an oversized folder and copies only
 * the newest matching file into LocalFolder. ProcessFile parses every downloaded file into DTOs
 * and one table row per lot, compares stock with stored minimum levels, and SendByEmail mails the
 * table as a colour-highlighted spreadsheet. When no file is downloaded or any step throws,
 * SendWarningByEmail sends a plain warning to ReportTo.
 */
using System.Xml.Linq;
using System.Data;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Spring.Transaction.Interceptor;
using Dalnetix.Product.Service.Contract.ET;
using Serilog;
using Syncfusion.XlsIO;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using Welvolor.Notification;
using MimeKit;
using System.Globalization;
using Dalnetix.Core;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public class OracleStocks : IStockProvider
    {
        /// <summary>
        /// Logger shared by all instances, tagged with this class as its source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<OracleStocks>();

        /// <summary>
        /// Distributor key looked up in Distributors.ET when an ORG_DETAILS warehouse equals "531".
        /// </summary>
        private const string CalnenixDistributorCode = "632293";

        /// <summary>
        /// Distributor key looked up in Distributors.ET for every other warehouse value.
        /// </summary>
        private const string IbadesaDistributorCode = "632292";

        /// <summary>
        /// Header DATE, lot ATTRIBUTE9 and LOT_EXPIRATION_DATE are parsed against these patterns
        /// with the invariant culture. Text matching neither pattern throws FormatException, which
        /// aborts the whole file.
        /// </summary>
        private readonly string[] DateFormats = new string[] { "dd/MM/yyyy HH:mm:ss", "dd-MMM-yyyy HH:mm:ss" };

        public string Name
        {
            get { return "Oracle ES Stock"; }
        }

        private bool _sendGlobalEmail = true;

        /// <summary>
        /// Always true, whatever the configuration.
        /// </summary>
        public bool StoreExactData
        {
            get
            {
                return true;
            }
        }

        protected string FtpHost { get; set; }

        protected int FtpPort { get; set; }

        protected string FtpUser { get; set; }

        protected string FtpPassword { get; set; }

        protected string FtpFolder { get; set; }

        protected string FilePrefix { get; set; }

        /// <summary>
        /// The Canary* settings are used only when CanaryFtpHost is non-empty; its newest file is
        /// processed after the main server's.
        /// </summary>
        protected string CanaryFtpHost { get; set; }

        protected int CanaryFtpPort { get; set; }

        protected string CanaryFtpUser { get; set; }

        protected string CanaryFtpPassword { get; set; }

        protected string CanaryFtpFolder { get; set; }

        protected string CanaryFilePrefix { get; set; }

        /// <summary>
        /// Downloads are written here as LocalFolder + "\" + remote name. An existing local file
        /// with that name makes the download for that server return null.
        /// </summary>
        protected string LocalFolder { get; set; }

        /// <summary>
        /// Recipients of both the spreadsheet report and the warning mail; the warning joins them
        /// with ';' into one address string.
        /// </summary>
        protected List<string> ReportTo { get; set; }

        protected List<Guid> BlockedToTemplates { get; set; }

        protected bool SendGlobalEmail
        {
            get { return _sendGlobalEmail; }
            set { _sendGlobalEmail = value; }
        }

        /// <summary>
        /// Source of the per-distributor, per-product alert and minimum stock levels checked in
        /// ProcessFile.
        /// </summary>
        protected IStockInfoMinimumDao StockInfoMinimumDao { get; set; }

        protected IToItemDao ToItemDao { get; set; }

        public MailSender MailSender { get; set; }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs inside a Spring transaction and returns the DTOs of every downloaded file
        /// concatenated, main server first. Each processed file also sends its own report mail as a
        /// side effect.
        /// </summary>
        [Transaction]
        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, String FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            try
            {
                List<StockInfoDto> result = [];

                // The main session stays open until all files are processed; the second session is
                // nested inside it and disposed when that block ends.
                using (SftpService sftpService = new(FtpHost, FtpPort, FtpUser, FtpPassword, true))
                {
                    List<string> files = DownloadLastStockFromFtp(sftpService, FtpFolder, FilePrefix);
                    if (!string.IsNullOrEmpty(CanaryFtpHost))
                    {
                        using SftpService canarySftpService = new(CanaryFtpHost, CanaryFtpPort, CanaryFtpUser, CanaryFtpPassword, true);
                        List<string> canaryFiles = DownloadLastStockFromFtp(canarySftpService, CanaryFtpFolder, CanaryFilePrefix);
                        // A null list means a local copy already existed. The ??= operator creates
                        // a list when the main server also returned null, so the second server's
                        // files are not lost.
                        if (canaryFiles != null)
                            (files ??= []).AddRange(canaryFiles);
                    }

                    // Reached when both servers returned nothing or only already-downloaded files.
                    // The caller then gets an empty list rather than an exception.
                    if (files == null || files.Count == 0)
                    {
                        SendWarningByEmail("No new file exists on FTP.");
                        return [];
                    }

                    // Files are processed one after another. An exception in a later file discards
                    // the results collected so far and goes to the catch below.
                    foreach (var file in files)
                        result.AddRange(ProcessFile(file));

                    return result;
                }
            }
            catch (Exception ex)
            {
                // The failure text is mailed first, then the original exception is rethrown with
                // its stack trace kept.
                SendWarningByEmail(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Parses one downloaded XML file into DTOs and a DataTable of lot rows, flags low stock,
        /// and mails the report. It returns the DTOs, including products whose stock stays 0 when
        /// no lot qualifies.
        /// </summary>
        private List<StockInfoDto> ProcessFile(string filename)
        {
            Log.Information("Processing file {0}", filename);

            // Marker stored as the normalised national code when the raw code starts with ".";
            // lots of such products never add to Stock.
            string emptyId = Guid.Empty.ToString();

            XDocument xdoc = XDocument.Load(filename);

            // The header timestamp is shifted 5.5 hours earlier before the time-zone conversion
            // below.
            DateTime generateDate = DateTime.ParseExact(xdoc.Descendants("HEADER").First().Element("DATE").Value, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None)
                .AddHours(-5.5);

            // The converted value becomes the Date of every DTO in this file, and its day selects
            // the minimum levels used further down.
            generateDate = TimeZone.CurrentTimeZone.ToLocalTime(generateDate).ToUtc();

            bool isCalnenix = false;

            List<StockInfoDto> result = [];

            // Collects one row per lot across all warehouses of the file; it becomes the
            // spreadsheet attachment.
            DataTable dt = CreateTableForExport();

            foreach (XElement element in xdoc.Root.Descendants("ORG_DETAILS"))
            {
                string WAREHOUSE = element.Element("WAREHOUSE").Value;
                // Any warehouse other than "531" is treated as Ibadesa. isCalnenix keeps the value
                // from the last ORG_DETAILS element and decides the e-mail subject for the whole
                // file.
                isCalnenix = WAREHOUSE == "531";

                /*calnenix is 632293, ibadesa is 632292*/
                Guid? distributorId = Distributors.ET.FindByKey(isCalnenix ? CalnenixDistributorCode : IbadesaDistributorCode)?.Id;

                // When the distributor key is not found, the whole warehouse is skipped, so its
                // lots add no DTOs and no spreadsheet rows.
                if (distributorId == null)
                {
                    // The logged value is the warehouse value, not the distributor key that
                    // failed.
                    Log.Warning("Can't find distributor with code: '{0}', skipping it's import", WAREHOUSE);
                    continue;
                }

                Log.Information("Processing file {0} has {1} distributor key", filename, WAREHOUSE);

                foreach (XElement product in element.Descendants("ITEM_DETAILS"))
                {
                    string productCode = product.Element("ITEM_NUMBER").Value;
                    string productName = product.Element("ITEM_DESCRIPTION").Value;
                    string nationalCode = product.Element("UNIQUE_ITEM_REFERENCE_CODE").Value;

                    // Normalises the code by dropping a one-character suffix after a dot.
                    // "123456.7" has '.' at index 6 of 8 and becomes "123456". ".5" hits the first
                    // branch and gets the marker. "12345" stays as it is.
                    string dalnetixNationalCode;
                    if (nationalCode.StartsWith("."))
                    {
                        dalnetixNationalCode = emptyId;
                    }
                    else if (nationalCode.Length >= 2 && nationalCode[nationalCode.Length - 2] == '.')
                    {
                        dalnetixNationalCode = nationalCode.Substring(0, (nationalCode.Length - 2));
                    }
                    else
                    {
                        dalnetixNationalCode = nationalCode;
                    }

                    // Optional element; when present, it replaces the lot-based sum after the lot
                    // loop. A non-numeric value makes int.Parse throw.
                    var iar = product.Element("ITEM_ATR_AVAILABLE");
                    int? itemAtrAvailable = null;
                    if (iar != null)
                        itemAtrAvailable = int.Parse(iar.Value);

                    // Linear search of the product cache by Sukl. An unmatched product produces
                    // neither a DTO nor lot rows, so it is also missing from the spreadsheet.
                    var prod = Products.ET.FirstOrDefault(p => p.Sukl == dalnetixNationalCode);
                    if (prod == null)
                    {
                        Log.Warning("Can't find product with national code: '{0}'", dalnetixNationalCode);
                        continue;
                    }

                    // Stock starts at its default and is raised in place by the lot loop, since
                    // the same instance is already in result.
                    StockInfoDto stockInfoDto = new()
                    {
                        ProductId = prod.Id,
                        Date = generateDate,
                        DistributorId = distributorId.Value
                    };
                    result.Add(stockInfoDto);

                    // Every lot gets a spreadsheet row whatever its status, but only qualifying
                    // lots add to Stock.
                    foreach (XElement lot in product.Descendants("LOT_DETAILS"))
                    {
                        string lotNumber = lot.Element("LOT_NUMBER").Value;
                        string lotStatus = lot.Element("LOT_STATUS").Value;
                        string subInvCode = lot.Element("SUBINVENTORY_CODE").Value;
                        string location = lot.Element("LOCATION").Value;
                        string rDate = lot.Element("ATTRIBUTE9").Value;

                        // An empty ATTRIBUTE9 gives null, which is written as DBNull into the
                        // ReleaseDate column.
                        DateTime? releaseDate = !string.IsNullOrEmpty(rDate)
                            ? DateTime.ParseExact(rDate, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None)
                            : null;

                        DateTime expiryDate = DateTime.ParseExact(lot.Element("LOT_EXPIRATION_DATE").Value, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
                        int totalQuantity = int.Parse(lot.Element("TOTAL_QUANTITY").Value);
                        int availableQuantity = int.Parse(lot.Element("AVILABLE_TO_RES").Value);
                        // The invariant culture makes '.' the decimal separator whatever the
                        // server locale.
                        double averageCost = double.Parse(lot.Element("ITEM_COST").Value, CultureInfo.InvariantCulture);

                        // A lot counts only if all four tests pass. With lots of 10 (STORES,
                        // APPR), 5 (another subinventory) and 3 (another status), Stock becomes
                        // 10.
                        if (availableQuantity > 0 && subInvCode == "STORES" && lotStatus == "APPR" && dalnetixNationalCode != emptyId)
                        {
                            stockInfoDto.Stock += availableQuantity;
                        }
                        DataRow dr = dt.NewRow();
                        dr["Warehouse"] = WAREHOUSE;
                        dr["ProductCode"] = productCode;
                        dr["ProductName"] = productName;
                        dr["NationalCode"] = nationalCode;
                        dr["LotNumber"] = lotNumber;
                        dr["LotStatus"] = lotStatus;
                        dr["SubInventoryCode"] = subInvCode;
                        dr["Location"] = location;
                        dr["ReleaseDate"] = releaseDate ?? (object)DBNull.Value;
                        dr["ExpiryDate"] = expiryDate;
                        dr["TotalQuantity"] = totalQuantity;
                        dr["AvailableQuantity"] = availableQuantity;
                        dr["AverageCost"] = averageCost;
                        // The product id is kept as text in the last column. SendByEmail reads it
                        // back to colour rows and then hides the column.
                        dr["ProductId"] = stockInfoDto?.ProductId.ToString();
                        dt.Rows.Add(dr);
                    }

                    // Overrides the lot sum: with lots summing to 10 and ITEM_ATR_AVAILABLE of 7,
                    // Stock ends at 7. Without the element, the lot sum stays.
                    if (stockInfoDto != null && itemAtrAvailable.HasValue)
                    {
                        stockInfoDto.Stock = itemAtrAvailable.Value;
                    }
                }
            }
            // The count covers rows of every warehouse in the file, including lots that added
            // nothing to Stock.
            Log.Information("Processing file {0} had {1} rows", filename, dt.Rows.Count);

            // A null distributor fetches levels for all distributors at once, for the calendar day
            // of the file's timestamp.
            var warningMinimals = StockInfoMinimumDao.GetMinimalsForDistributor(distributorId: null, date: generateDate.Date);

            List<StockInfoDto> warnings = [];
            List<StockInfoDto> blocked = [];
            foreach (var stock in result)
            {
                // Matches on both distributor and product ids, read through the BaseObject cast.
                // If several levels match, the first one wins.
                var min = warningMinimals.FirstOrDefault(min => ((BaseObject)min.Distributor).Id == stock.DistributorId && ((BaseObject)min.Product).Id == stock.ProductId);
                if (min != null)
                {
                    // Both checks are inclusive and independent. With an alert level of 50, a
                    // minimum of 10 and a stock of 8, the DTO lands in both lists; with a stock of
                    // 10 it does too.
                    if (min.AllertLevel >= stock.Stock)
                    {
                        stock.MinStockAlert = min.AllertLevel;
                        warnings.Add(stock);
                    }
                    if (min.MinStock >= stock.Stock)
                    {
                        stock.MinStock = min.MinStock;
                        blocked.Add(stock);
                    }
                }
            }

            // One mail per file. The distributor named in the subject comes from the last
            // warehouse processed.
            SendByEmail(dt, result, warnings, blocked, isCalnenix, generateDate);

            Log.Information("Processing file {0} is done", filename);

            return result;
        }

        /// <summary>
        /// Builds an Excel workbook from the lot table and colours rows of low-stock products. It
        /// mails the workbook with HTML tables listing the warning and blocked DTOs.
        /// </summary>
        private void SendByEmail(DataTable dt, List<StockInfoDto> res, List<StockInfoDto> warnings, List<StockInfoDto> blocked, bool isCalnenix, DateTime generateDate)
        {
            Log.Information("Preparing email notification");

            IWorkbook workbook = new ExcelEngine().Excel.Workbooks.Create(1);

            // Writes column headers into row 1 and data from row 2, so the worksheet keeps the
            // DataTable's column order.
            workbook.Worksheets[0].ImportDataTable(dt, true, 1, 1, true);

            // Index 13 is zero-based, so this is the 14th column, ProductId, hidden by giving it
            // zero width.
            workbook.Worksheets[0].Columns[13].ColumnWidth = 0;

            // The header row's ProductId cell fails Guid.TryParse and stays uncoloured. The
            // blocked check runs second, so orange overrides yellow for products in both lists.
            foreach (var row in workbook.Worksheets[0].Rows)
            {
                string prodIdInExcel = row.Cells[13].Value;
                if (!string.IsNullOrEmpty(prodIdInExcel))
                {
                    if (Guid.TryParse(prodIdInExcel, out Guid prodId))
                    {
                        if (warnings.Any(x => x.ProductId == prodId))
                        {
                            row.CellStyle.Color = Syncfusion.Drawing.Color.Yellow;
                        }
                        if (blocked.Any(x => x.ProductId == prodId))
                        {
                            row.CellStyle.Color = Syncfusion.Drawing.Color.Orange;
                        }
                    }
                }
            }

            MailMessage message = new();

            //Adding email adress of sender with name (name can be empty)
            message.From = new MailAddress("stock.backup@notify.example");

            //Adding email adress of receiver
            foreach (string s in ReportTo)
            {
                message.To.Add(s);
            }

            //email subject
            message.Subject = "Stock de riesgo CRM: " + (isCalnenix ? "Calnenix" : "Ibadesa")
                                            + " (" + generateDate.ToString("MM/dd/yyyy hh:mm") + ")"
                                            + (warnings.Count > 0 || blocked.Count > 0 ? " - Nivel de alerta" : "");

            //server supports email body with html
            message.IsBodyHtml = true;

            //email body
            string body = " <html> <p>Dear all, <br />please see actual stocks from Oracle in attachment. </p>"
                + (warnings.Count > 0 ? " <br /> These product's stocks are bellow Warning level: <br /><table border=\"1\" cellpadding=\"1\" cellspacing=\"1\" style=\"width: 100%; \">" +
                "<tr><th>Product</th><th>Product code</th><th>Distributor</th><th>Current stock</th><th>Alert</th></tr>" +
                string.Join("", warnings.Select(x => "<tr>" +
                                $"<td>{Products.ET[x.ProductId].Name}</td>" +
                                $"<td>{Products.ET[x.ProductId].Sukl}</td>" +
                                $"<td>{Distributors.ET[x.DistributorId].Name}</td>" +
                                $"<td>{x.Stock}</td>" +
                                $"<td>{x.MinStockAlert}</td>" +
                                $"</tr>").ToList()
                                ) + "</table>" : "")
                + Environment.NewLine
                + (blocked.Count > 0 ? "<br /> These product's stocks are bellow Blocked level: " +
                "<br /><table border=\"1\" cellpadding=\"1\" cellspacing=\"1\" style=\"width: 100%; \" >" +
                "<tr><th>Product</th><th>Product code</th><th>Distributor</th><th>Current stock</th><th>Min. Stock</th></tr>" +
                string.Join("", blocked.Select(x => "<tr>" +
                                $"<td>{Products.ET[x.ProductId].Name}</td>" +
                                $"<td>{Products.ET[x.ProductId].Sukl}</td>" +
                                $"<td>{Distributors.ET[x.DistributorId].Name}</td>" +
                                $"<td>{x.Stock}</td>" +
                                $"<td>{x.MinStock}</td>" +
                                $"</tr>").ToList()
                                ) + "</table>" : "")
                + Environment.NewLine + Environment.NewLine +
                "<br /> Kestrel team </html>";
            // Both tables read product name, Sukl and distributor name from the caches by id. The
            // warning table shows MinStockAlert and the blocked table shows MinStock, as set
            // during the comparison in ProcessFile.
            message.Body = body;

            MemoryStream ms = new();
            // The format must be set before saving so the stream holds an .xlsx package matching
            // the attachment's content type.
            workbook.Version = ExcelVersion.Xlsx;
            workbook.SaveAs(ms);
            // Rewinds the stream so the attachment reads the workbook from its first byte.
            ms.Seek(0, SeekOrigin.Begin);
            Attachment ma = new(ms, new System.Net.Mime.ContentType("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"));
            // The attachment name uses the current local time, not the file's generate date.
            ma.Name = $"StockReport_{DateTime.Now:MM_dd_yyyy__hh_mm}.xlsx";
            message.Attachments.Add(ma);
            MailSender.SendEmail(message);

            Log.Information("Email notification sent");
        }

        /// <summary>
        /// Sends a plain-text failure notice whose body carries the given message.
        /// </summary>
        private void SendWarningByEmail(string message)
        {
            Log.Information("Preparing email warning");
            string body = "Dear all," + Environment.NewLine +
                "we appologize we were not able to actualize stocks from Oracle due to:" + Environment.NewLine +
                message + Environment.NewLine + Environment.NewLine +
                "Kestrel team";

            MimeMessage m = MailSender.BuildMessage("stock.backup@notify.example", string.Join(";", ReportTo), "Oracle stock report - WARNING", "stock.backup@notify.example", body);
            MailSender.SendEmail(m);

            Log.Information("Email warning sent");
        }

        /// <summary>
        /// Column order fixes the spreadsheet layout: ProductId must stay 14th (index 13) for the
        /// hiding and colouring in SendByEmail to hit the right cells.
        /// </summary>
        private static DataTable CreateTableForExport()
        {
            return new DataTable()
            {
                Columns =
                {
                    { "Warehouse",            typeof(string) },
                    { "ProductCode",          typeof(string) },
                    { "ProductName",          typeof(string) },
                    { "NationalCode",         typeof(string) },
                    { "LotNumber",            typeof(string) },
                    { "LotStatus",            typeof(string) },
                    { "SubInventoryCode",     typeof(string) },
                    { "Location",             typeof(string) },
                    { "ReleaseDate",          typeof(DateTime) },
                    { "ExpiryDate",           typeof(DateTime) },
                    { "TotalQuantity",        typeof(int) },
                    { "AvailableQuantity",    typeof(int) },
                    { "AverageCost",          typeof(double) },
                    { "ProductId",            typeof(string) }
                }
            };
        }

        /// <summary>
        /// Lists file names in the folder that start with the prefix and end in ".xml", both
        /// matched case-insensitively. Names are returned without the folder path.
        /// </summary>
        private List<string> GetFiles(SftpService client, string ftpFolder, string filePrefix)
        {
            return client.ListAllFiles(ftpFolder)
                .Where(f => f.Name.StartsWith(filePrefix, StringComparison.InvariantCultureIgnoreCase) && f.Name.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                .Select(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// Prunes the folder while it holds more than 500 matching files, then downloads only the
        /// newest by filename timestamp. maxAttempts is decremented before the check, so at most 9
        /// deletion rounds run; 1200 files shrink to 600, then 300, and the loop stops.
        /// </summary>
        private List<string> DownloadLastStockFromFtp(SftpService client, string ftpFolder, string filePrefix)
        {
            Log.Information("Checking files on in folder " + ftpFolder + " with prefix " + filePrefix);

            var files = GetFiles(client, ftpFolder, filePrefix);

            int maxAttempts = 10;
            while (files.Count > 500)
            {
                if (--maxAttempts == 0)
                {
                    Log.Warning("Deleting files skipped, to many attempts");
                    break;
                }

                Log.Information($"There is more than {500} files, removing oldest half");
                try
                {
                    // ToList fixes the set to delete before any call to the server. A failed
                    // delete ends pruning but not the download.
                    foreach (var file in files.OrderBy(x => GetTimestampFromFilename(x, filePrefix)).Take(files.Count / 2).ToList())
                    {
                        client.DeleteFile(ftpFolder + "/" + file);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, e.Message);
                    break;
                }

                files = GetFiles(client, ftpFolder, filePrefix);
            }

            // Only one file, the newest, is taken, so the returned list holds at most one path.
            var lastFiles = files
                .OrderByDescending(x => GetTimestampFromFilename(x, filePrefix))
                .Take(1);

            var downloaded = new List<string>();
            foreach (var file in lastFiles)
            {
                string localFile = LocalFolder + "\\" + file;

                // An existing local copy makes the whole server return null instead of an empty
                // list.
                if (File.Exists(localFile))
                {
                    Log.Warning("Local file {0} already exists, cancelling", localFile);
                    return null;
                }

                Log.Information("Downloading file {0}/{1}/{2}", FtpHost, FtpFolder, file);

                client.DownloadFile(ftpFolder + "/" + file, localFile);

                downloaded.Add(localFile);
            }

            return downloaded;
        }

        /// <summary>
        /// Expects names of the form prefix + "dd_MM_yyyy_HH_mm_ss" + ".xml". The slice drops the
        /// prefix length and the last four characters; any other shape throws FormatException while
        /// sorting.
        /// </summary>
        private DateTime GetTimestampFromFilename(string filename, string filePrefix)
        {
            return DateTime.ParseExact(filename[filePrefix.Length..^4], "dd_MM_yyyy_HH_mm_ss", CultureInfo.InvariantCulture);
        }
    }
}
