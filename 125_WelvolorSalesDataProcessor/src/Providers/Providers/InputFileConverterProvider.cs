/*
 * Base class for distributor-specific importers that turn a distributor's sales, stock and
 * discount files into input rows and collect new files from a mailbox. Create builds the concrete
 * subclass from its type name and hands it the DAOs, then Initialize adjusts the processing flags
 * for the file at hand. The Read and CheckLine members are then called per file or row, with
 * shared helpers for parsing numbers and dates, checking the sale period and validating columns.
 * The product and pharmacy mapping methods ask the subclass for an id, store the new mapping and
 * reset the related cache. GetNewFilesAsync relies on the subclass's IsValidImportFile to decide
 * which attachments become report files.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Serilog;
using Syncfusion.XlsIO;
using NHibernate.Linq;


namespace Welvolor.SalesDataProcessor.Providers.Providers
{
    
    /// <summary>
    /// Subclasses override only the readers for the file kinds they support; every base reader
    /// either throws NotImplementedException or returns null.
    /// </summary>
    public abstract class InputFileConverterProvider
    {
        /// <summary>
        /// Used only to parse the US-style "12:00:00 AM" date strings in ConvertCzechDate.
        /// </summary>
        private static readonly CultureInfo English = new CultureInfo("en-US");
        /// <summary>
        /// A single logger shared by all subclasses and tagged with this base type.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<InputFileConverterProvider>();

        /// <summary>
        /// Static, so it is resolved from the service locator once, on the first use by any
        /// provider instance, and then shared by all of them.
        /// </summary>
        protected static readonly Lazy<global::Dalnetix.TOrder.Service.Contract.IMaintainDistributorService> DistributorService = new(() => global::Dalnetix.Core.ServiceLocator.Locator.Get<global::Dalnetix.TOrder.Service.Contract.IMaintainDistributorService>("MaintainDistributorService"));

        /// <summary>
        /// Defines, whether empty pharmacy or null product fields 
        /// should end file processing (return null for row).
        /// </summary>
        public bool NullRecordEndsProcessing { get; protected set; }
        /// <summary>
        /// Defaults to true in the constructor; Initialize turns it off for .dbf files.
        /// </summary>
        public bool ProcessAsReader { get; protected set; }
        /// <summary>
        /// Stays false unless Initialize sees a .dbf file or a subclass sets it.
        /// </summary>
        public bool AllowEmptyFile { get; protected set; }

        /// <summary>
        /// Stays false in the base class; only a subclass can turn it on.
        /// </summary>
        public bool AllowTrimLeadingZeros { get; protected set; }

        /// <summary>
        /// Protected c'tor, call by derived explicitly.
        /// </summary>
        protected InputFileConverterProvider()
        {
            // Both flags start as true, so a subclass that does not call Initialize ends
            // processing on a null record and reads through a reader.
            NullRecordEndsProcessing = true;
            // Initialize may later set this to false for .dbf input.
            ProcessAsReader = true;
        }

        /// <summary>
        /// The hard cast means a report file that is not a ReportFileNoContent throws
        /// InvalidCastException. Subclasses that override this method need to call it to keep the
        /// .dbf handling.
        /// </summary>
        public virtual void Initialize(InputFileInfo fileInfo)
        {
            var reportFile = (ReportFileNoContent)fileInfo.ReportFile;

            // The extension check ignores case, so ".DBF" and ".Dbf" both switch the flags.
            if (".dbf".Equals(Path.GetExtension(reportFile.OriginalFilename), StringComparison.InvariantCultureIgnoreCase))
            {
                ProcessAsReader = false;
                AllowEmptyFile = true;
            }
        }

        /// <summary>
        /// subType must be a type name that Type.GetType can resolve; an unresolvable name makes
        /// Activator.CreateInstance fail on a null type. A null subType returns null and creates
        /// nothing.
        /// </summary>
        public static InputFileConverterProvider Create(string? subType, CommonDao commonDao, ConversionDao conversionDao, ReportFileDao reportFileDao)
        {
            if (subType == null)
                return null;

            // The type needs a public parameterless constructor and must derive from this class,
            // or the cast throws.
            var c = (InputFileConverterProvider)Activator.CreateInstance(Type.GetType(subType));
            // The DAO setters are private, so instances not built by Create have no DAOs, and the
            // mapping and mailbox methods that use them will fail.
            c.CommonDao = commonDao;
            c.ConversionDao = conversionDao;
            c.ReportFileDao = reportFileDao;
            return c;
        }

        public CommonDao CommonDao { get; private set; }
        public ConversionDao ConversionDao { get; private set; }
        public ReportFileDao ReportFileDao { get; private set; }

        /// <summary>
        /// The default is UTF-8; a subclass overrides this property for files in another encoding.
        /// </summary>
        public virtual Encoding SalesFilEncoding => Encoding.UTF8;

        #region ImportInstitution
        /// <summary>
        /// Returns institution Id mapped from the specific distributor set ups. 
        /// The particular distributor related importer must provide an implementation.
        /// If function returns null, processing continues to the next step (marketing mapping check).
        /// </summary>
        /// <param name="pharmacy"> Loaded pharmacy from the current import row </param>
        /// <param name="date"> Date (ex. from import file name) </param>
        protected virtual Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            // The base returns null, so by default no institution mapping is ever created.
            return null;
        }

        /// <summary>
        /// Creates the institution code in the marketing system.
        /// Default implementation may be overridden by the distributor specific provider.
        /// </summary>
        /// <param name="fileType"> Sales importer file type ('S') </param>
        /// <param name="pharmacy"> Loaded pharmacy from the sales import row </param>
        /// <param name="date"> Date (ex. from sales import file name) </param>
        public virtual int? CreatePharmacyMapping(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            // The subclass decides the institution id; when it has none, null goes back and
            // nothing is written.
            var id = this.GetMappedInstitutionId(fileType, pharmacy, date);
            if (!id.HasValue)
                return null;
            // The new institution code is created through the shared distributor service, keyed by
            // the distributor of the pharmacy and using the place fields read from the row.
            var extId = DistributorService.Value.CreateInstitutionCode(id.Value, pharmacy.Distributor.Key, date, pharmacy.PlaceCode, pharmacy.PlaceCity, pharmacy.PlaceIco, pharmacy.PlaceName, pharmacy.PlaceAddress, pharmacy.PlacePostalCode);
            // The static mapping cache on InputFileInfo is cleared only when a code came back, so
            // a null result leaves the cached mappings in place.
            if (extId != null)
                InputFileInfo.RemoveCacheMapping();  //Jestlize jsme vytvorili nove mapovani na lekarnu, musime vyresetovat tu mapovaci ''cache''
            return extId;
        }
        #endregion

        #region ImportProducts
        /// <summary>
        /// Returns product Id mapped from the specific distributor set ups. 
        /// The particular distributor related importer must provide an implementation.
        /// If function returns null, processing continues to the next step (marketing mapping check).
        /// </summary>
        /// <param name="code"> Loaded product code from the current import row </param>
        /// <param name="name"> Loaded product name from the current import row </param>
        /// <param name="date"> Date (ex. from import file name) </param>
        protected virtual int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
        {
            // The base returns null, so CreateProductMapping does nothing unless a subclass
            // overrides this.
            return null;
        }

        /// <summary>
        /// Creates the product code in the marketing system.
        /// Default implementation may be overridden by the distributor specific provider.
        /// </summary>
        /// <param name="code"> Loaded product code from the sales import row </param>
        /// <param name="name"> Loaded product name from the sales import row </param>
        /// <param name="date"> Date (ex. from sales import file name) </param>
        public virtual int? CreateProductMapping(Distributor distributor, DateTime date, string code, string name)
        {
            var id = GetMappedProductId(distributor, date, code, name);
            if (!id.HasValue)
                return null;
            // The mapping is written through the DAO, and then the product cache for that
            // distributor is dropped so that later rows see the new code.
            var extId = ConversionDao.CreateProductMapping(id.Value, distributor, date, code, name);
            ConversionDao.RemoveProductCache(distributor);  //Jestlize jsme vytvorili nove mapovani na produkt, musime vyresetovat tu mapovaci ''cache''
            return extId;
        }
        #endregion

        /// <summary>
        /// A subclass that reads row by row from a DbDataReader must override this method.
        /// </summary>
        public virtual InputRow ReadNextLine(DbDataReader reader)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills in the distributor of the row's pharmacy from the branch of the report file, so
        /// that later mapping lookups know which distributor the row belongs to.
        /// </summary>
        public virtual void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            row.Pharmacy.Distributor = ((ReportFileNoContent)fileInfo.ReportFile).DistributorBranch.Distributor;
        }

        public virtual IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
        {
            throw new NotImplementedException();
        }

        public virtual IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Does the same distributor assignment as the sales overload, but for stock rows.
        /// </summary>
        public virtual void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            row.Pharmacy.Distributor = ((ReportFileNoContent)fileInfo.ReportFile).DistributorBranch.Distributor;
        }

        /// <summary>
        /// Hook that runs before the rows are read; empty by default.
        /// </summary>
        public virtual void PreProcess(InputFileInfo fileInfo)
        {
        }

        /// <summary>
        /// Values that are already DateTime come back unchanged. Anything else is turned into a
        /// string and tried in turn as a US "12:00:00 AM" string, then day.month.year,
        /// year-month-day and day/month/year.
        /// </summary>
        protected static DateTime ConvertCzechDate(object date)
        {
            if (date is DateTime)
                return (DateTime)date;

            try
            {
                // A null date fails here, and the catch below logs it and rethrows.
                string val = date.ToString();
                //Konverze z US formatu na CZ format
                if (val.EndsWith(" 12:00:00 AM"))
                    return DateTime.Parse(val, English);

                // Both one- and two-digit zero hour suffixes are stripped, so a "d.m.yyyy 0:00:00"
                // value is left as three dot-separated numbers.
                val = val.Replace(" 0:00:00", "").Replace(" 00:00:00", "");
                //In case the DateTime is in CZ format with '.' delimiter.
                int[] res = SplitToIntForDate(val, '.');
                // The dotted form is read as day, month, year: parts [5, 3, 2020] build year 2020,
                // month 3, day 5.
                if (res != null)
                    return new(res[2], res[1], res[0]);

                //In case the DateTime is in year-month-day format with '-' delimiter.
                res = SplitToIntForDate(val, '-');
                // The dashed form is read in year, month, day order.
                if (res != null)
                    return new(res[0], res[1], res[2]);

                //In case the DateTime is in day/month/year format with '/' delimiter.
                res = SplitToIntForDate(val, '/');
                // The last attempt has no null check, so a value that fits none of the three
                // shapes ends in an exception that the catch logs and rethrows.
                return new(res[2], res[1], res[0]);
            }
            catch
            {
                // The value is logged and the original exception is rethrown, so the caller still
                // sees the failure.
                Log.Warning("Can't parse value '{0}' to DateTime", date);
                throw;
            }
        }

        /// <summary>
        /// Returns null unless there are exactly three parts. A part that is not an integer makes
        /// int.Parse throw, and ConvertCzechDate logs that and rethrows.
        /// </summary>
        private static int[] SplitToIntForDate(string text, char delimiter)
        {
            var res = text.Split(delimiter);
            if (res.Length != 3)
                return null;
            return res.Select(int.Parse).ToArray();
        }

        /// <summary>
        /// A value that is not an int goes through ConvertToDouble and is then truncated toward
        /// zero, so 7.9 becomes 7 and -2.5 becomes -2.
        /// </summary>
        protected static int ConvertToInt(object val)
        {
            if (val is int)
                return (int)val;

            // A number too large for int is not range-checked by this cast.
            return (int)ConvertToDouble(val);
        }

        protected static double ConvertToDouble(object val)
        {
            // Only a boxed double is returned directly; other numeric types such as decimal or
            // float go through the string parsing below.
            if (val is double)
                return (double)val;

            try
            {
                // Every dot is replaced with a comma, and the result is parsed with the current
                // culture, so the result depends on that culture using a comma as its decimal
                // separator.
                return double.Parse(val.ToString().Replace('.', ','));
            }
            catch
            {
                Log.Warning("Can't parse value '{0}' to double", val);
                throw;
            }
        }

        /// <summary>
        /// The base returns null; stock readers that work row by row override this to return the
        /// rows for one reader line.
        /// </summary>
        public virtual List<StockInputRow> StockReadNextLine(DbDataReader reader)
        {
            return null;
        }

        public virtual IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The column names here are the names that DiscountReadNextLine matches, so the two must
        /// be kept in step.
        /// </summary>
        protected static DataTable GetDiscountTable()
        {
            return new DataTable
            {
                Columns =
                    {
                        { "PlaceCode", typeof(string) },
                        { "PlaceName", typeof(string) },
                        { "PlaceAddress", typeof(string) },
                        { "PlaceCity", typeof(string) },
                        { "PlacePostalCode", typeof(string) },
                        { "Discount", typeof(decimal) },
                        { "Amount", typeof(int) },
                        { "ProductCode", typeof(string) },
                        { "ProductName", typeof(string) },
                        { "SheetName", typeof(string) }
                    }
            };
        }

        /// <summary>
        /// Each column is matched by name to a property. DBNull cells leave the property at its
        /// default, and unknown columns are ignored.
        /// </summary>
        public virtual DiscountInputRow DiscountReadNextLine(DbDataReader reader)
        {
            var result = new DiscountInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object val = reader.GetValue(i);
                if (val == DBNull.Value)
                    continue;

                switch (reader.GetName(i))
                {
                    case "PlaceCode":
                        result.Pharmacy.PlaceCode = val.ToString();
                        break;
                    case "PlaceName":
                        // PlaceName, PlaceCity and ProductName are cast directly, so a non-string
                        // value in those columns throws InvalidCastException, while the other text
                        // columns go through ToString.
                        result.Pharmacy.PlaceName = (string)val;
                        break;
                    case "PlaceAddress":
                        result.Pharmacy.PlaceAddress = val.ToString();
                        break;
                    case "PlaceCity":
                        result.Pharmacy.PlaceCity = (string)val;
                        break;
                    case "PlacePostalCode":
                        result.Pharmacy.PlacePostalCode = val.ToString();
                        break;
                    case "Discount":
                        // Convert.ToDecimal uses the current culture for string values, unlike the
                        // comma-swapping path used for Amount.
                        result.Discount = Convert.ToDecimal(val);
                        break;
                    case "Amount":
                        result.Amount = ConvertToInt(val);
                        break;
                    case "ProductName":
                        result.ProductName = (string)val;
                        break;
                    case "ProductCode":
                        result.ProductCode = val.ToString();
                        break;
                    case "SheetName":
                        result.SheetName = val.ToString();
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Discount rows take their date from the DateOfSale of the report file rather than from
        /// the row.
        /// </summary>
        public virtual void CheckLine(InputFileInfo fileInfo, DiscountInputRow row)
        {
            row.Date = ((ReportFileNoContent)fileInfo.ReportFile).DateOfSale;
            row.Pharmacy.Distributor = ((ReportFileNoContent)fileInfo.ReportFile).DistributorBranch.Distributor;
        }

        /// <summary>
        /// Checks whether a sale date belongs to the period of the file, with a separate rule for
        /// each PeriodType; a period not listed throws ArgumentOutOfRangeException.
        /// </summary>
        protected static bool IsDateValid(PeriodType period, DateTime dateOfFile, DateTime dateOfSale)
        {
            switch (period)
            {
                case PeriodType.Weekly:
                    // Only ISO week numbers are compared, not years.
                    var week = ISOWeek.GetWeekOfYear(dateOfSale);
                    var fileWeek = ISOWeek.GetWeekOfYear(dateOfFile);
                    if (week == fileWeek)
                        return true;
                    else
                    {
                        // One hard-coded file date also accepts sale days one to six of the
                        // following January.
                        if (dateOfFile.Date == new DateTime(2012, 12, 31) &&
                             dateOfSale.Year == 2013 &&
                             dateOfSale.Month == 1 &&
                             dateOfSale.Day <= 6)
                            return true;
                        else
                            return false;
                    }
                case PeriodType.TwoWeeks:
                    // This uses the invariant calendar with FirstFourDayWeek and Monday, and it
                    // accepts the week of the file or the week after it.
                    var week1 = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dateOfSale, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                    var fileWeek1 = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dateOfFile, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                    return (week1 == fileWeek1) || (week1 == fileWeek1 + 1);
                case PeriodType.HalfMonthly:
                    // Days counts whole days from the file date, so a sale 15 days after the file
                    // date passes, 16 days after fails, and any earlier date fails.
                    var days = dateOfSale.Subtract(dateOfFile).Days;
                    return days >= 0 && days <= 15;
                case PeriodType.Monthly:
                    return (dateOfSale.Month == dateOfFile.Month && dateOfSale.Year == dateOfFile.Year);
                case PeriodType.Daily:
                    // The full DateTime values are compared, so a time component on either side
                    // makes this false.
                    return (dateOfFile == dateOfSale);
                case PeriodType.TenDays:
                    var days2 = dateOfSale.Subtract(dateOfFile).Days;
                    // The same as HalfMonthly, but with a window of 0 to 10 days.
                    return days2 >= 0 && days2 <= 10;
            }

            throw new ArgumentOutOfRangeException("period");
        }

        /// <summary>
        /// Both ends are inclusive; a date outside the range throws ApplicationException with the
        /// range formatted in the current culture's short date.
        /// </summary>
        protected void IsDateValid(ReportFile file, DateTime dateOfSale)
        {
            if (file.DateOfSale > dateOfSale || file.LastDateOfSale < dateOfSale)
            {
                throw new ApplicationException($"Date {dateOfSale:d} is not within range from {file.DateOfSale:d} to {file.LastDateOfSale:d}!");
            }
        }

        /// <summary>
        /// Reads the header row (row 1) and keeps only columns that are required or that match an
        /// alias group; every other column is deleted from the sheet.
        /// </summary>
        protected void CheckRequiredColumns(IWorksheet sheet, string[][] aliases, params string[] requiredColumns)
        {
            // Each inner array is a group of alternative names, and one matching header in the
            // group is enough. A null aliases array counts as no groups.
            var aliasesList = aliases?.Select(a => a.Select(aa => aa.ToUpperInvariant()).ToList()).ToList() ?? new List<List<string>>();
            var cols = requiredColumns.Select(c => c.ToUpperInvariant()).ToList();
            var i = 1;
            while (i <= sheet.Columns.Length)
            {
                // The cell's Text is preferred and its Value is used as a fallback; the header is
                // trimmed and upper-cased before matching.
                var colName = (sheet[1, i].Text ?? sheet[1, i].Value)?.Trim().ToUpperInvariant();
                // Remove matches one entry only, so a required name that appears twice is counted
                // once and the second column falls through to the alias check.
                if (cols.Remove(colName))
                {
                    i++;
                    continue;
                }

                // Once a group matches it is removed, so a second column with a name from the same
                // group gets deleted.
                var alias = aliasesList.FirstOrDefault(a => a.Contains(colName));
                if (alias != null)
                {
                    aliasesList.Remove(alias);
                    i++;
                }
                else
                    sheet.DeleteColumn(i);
            }
            // Missing alias groups also raise the error here, unlike the DataTable and dictionary
            // overloads, which throw only for missing required names.
            if (cols.Any() || aliasesList.Any())
                throw new ProviderException("File format is incorrect, missing columns: "
                + string.Join(", ", requiredColumns.Where(rc => cols.Any(c => c.Equals(rc, StringComparison.InvariantCultureIgnoreCase))))
                + string.Join(", ", aliasesList.Select(a => string.Join(" or ", a)))
                );
        }

        /// <summary>
        /// The reader is chosen by file extension, ignoring case, and the callback is passed on
        /// unchanged. Any other extension, or none, throws NotImplementedException.
        /// </summary>
        protected virtual IEnumerable<SalesInputRow> ReadSales(string filename, Action<string, object, SalesInputRow> loadCellFund)
        {
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".dbf":
                    return DbfUtil.Read<SalesInputRow>(filename, loadCellFund);
                case ".xls":
                case ".xlsx":
                    return ExcelUtil.Read(filename, loadCellFund);
                case ".txt":
                case ".csv":
                    return CsvUtil.Read(filename, loadCellFund);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Works like the worksheet overload, but on DataTable columns counted from zero; unmatched
        /// columns are removed from the table.
        /// </summary>
        protected void CheckRequiredColumns(DataTable dt, string[][] aliases, params string[] requiredColumns)
        {
            var aliasesList = aliases?.Select(a => a.Select(aa => aa.ToUpperInvariant()).ToList()).ToList();
            var cols = requiredColumns.Select(c => c.ToUpperInvariant()).ToList();
            var i = 0;
            while (i < dt.Columns.Count)
            {
                var colName = dt.Columns[i].ColumnName.Trim().ToUpperInvariant();
                if (cols.Remove(colName))
                {
                    i++;
                    continue;
                }

                var alias = aliasesList?.FirstOrDefault(a => a.Contains(colName));
                if (alias != null)
                {
                    aliasesList.Remove(alias);
                    i++;
                }
                else
                    dt.Columns.RemoveAt(i);
            }
            // Only missing required names throw here; unmatched alias groups are only listed in
            // the message when a required name is missing.
            if (cols.Any())
            {
                throw new ProviderException("File format is incorrect, missing columns: "
                                            + string.Join(", ",
                                                          requiredColumns.Where(
                                                              rc =>
                                                              cols.Any(c => c.Equals(rc, StringComparison.InvariantCultureIgnoreCase))))
                                            + string.Join(", ", aliasesList?.Select(a => string.Join(" or ", a)) ?? new string[0]));
            }
        }

        /// <summary>
        /// Nothing is removed here. The keys are compared as they are, without trimming or
        /// upper-casing, so they only match the upper-cased required names and aliases when they
        /// are already upper case.
        /// </summary>
        protected void CheckRequiredColumns(Dictionary<string, string> line, string[][] aliases, params string[] requiredColumns)
        {
            var aliasesList = aliases?.Select(a => a.Select(aa => aa.ToUpperInvariant()).ToList()).ToList();
            var cols = requiredColumns.Select(c => c.ToUpperInvariant()).ToList();
            foreach (var colName in line.Keys)
            {
                if (!cols.Remove(colName))
                {
                    var alias = aliasesList?.FirstOrDefault(a => a.Contains(colName));
                    if (alias != null)
                        aliasesList.Remove(alias);
                }
            }
            if (cols.Any())
            {
                throw new ProviderException("File format is incorrect, missing columns: "
                                            + string.Join(", ",
                                                          requiredColumns.Where(
                                                              rc =>
                                                              cols.Any(c => c.Equals(rc, StringComparison.InvariantCultureIgnoreCase))))
                                            + string.Join(", ", aliasesList?.Select(a => string.Join(" or ", a)) ?? new string[0]));
            }
        }

        /// <summary>
        /// Fetches the branch's e-mails from the configured mailbox,
        /// stores the valid attached files as report files
        /// and deletes the processed e-mails.
        /// </summary>
        public virtual async Task GetNewFilesAsync(DistributorBranch branch, CancellationToken cancellationToken)
        {
            try
            {
                // A mailbox that is blank or whitespace in the environment settings turns mail
                // import off for every branch.
                var env = await CommonDao.GetEnvironment(cancellationToken);
                if (string.IsNullOrWhiteSpace(env.MailBox))
                    return;

                var emails = await EmailHelper.FetchEmailsAsync(env.MailBox, env.MailPassword, cancellationToken);
                // Only e-mails whose subject matches the branch, according to CommonDao, are
                // processed further.
                emails = emails.Where(e => CommonDao.MatchMailSubject(branch, e.Subject)).ToList();

                if (!emails.Any())
                    return;

                Log.Information($"Found {emails.Count} emails for {branch.Name}.");

                // Attachments are resolved into files under the system temp folder; file.FullPath
                // is relative to that folder.
                var resolvedFiles = await EmailHelper.ProcessSelectedEmailsAsync(emails, [], env.MailBox, env.MailPassword, CommonDao, cancellationToken);

                // Collects the message ids to delete; only e-mails with at least one stored file
                // are added.
                List<string> mailsToDelete = [];

                foreach (var file in resolvedFiles)
                {
                    var fullFilePath = Path.Combine(Path.GetTempPath(), file.FullPath);

                    // The subclass decides whether an attachment is importable and returns the
                    // report file metadata, or null to skip it.
                    var validImportFile = await IsValidImportFile(file, branch, cancellationToken);
                    if (validImportFile != null)
                    {
                        var content = File.ReadAllBytes(fullFilePath);

                        // The branch found in the file wins over the branch being polled. A branch
                        // without a Name is reloaded by Id, so that the stored report file gets a
                        // fully loaded branch.
                        var fileBranch = validImportFile.DistributorBranch ?? branch;
                        if (fileBranch.Name == null)
                        {
                            fileBranch = await CommonDao.ListBranches(null).FirstOrDefaultAsync(b => b.Id == fileBranch.Id, cancellationToken);
                        }

                        // The provider's concrete type name is saved with the file.
                        await ReportFileDao.UpdateAsync(validImportFile.DateOfSale, file.FileName, content, validImportFile.FileType, validImportFile.LastDateOfSale, fileBranch, GetType().Name, cancellationToken);
                        // An e-mail with several valid attachments is listed only once.
                        if (!mailsToDelete.Contains(file.MessageId))
                            mailsToDelete.Add(file.MessageId);
                    }
                    
                    // The temp file is deleted whether or not it was imported.
                    File.Delete(fullFilePath);
                }

                // Deletion comes last, so if anything earlier throws, no e-mail is deleted and the
                // messages stay for the next run.
                await EmailHelper.DeleteEmailsAsync(mailsToDelete, env.MailBox, env.MailPassword, cancellationToken);
            }
            catch (Exception ex)
            {
                // Every exception, including cancellation, is logged and swallowed, so callers
                // never see a failure from this method.
                Log.Error(ex, "Import failed");
            }
        }

        /// <summary>
        /// Input date is Monday or Sunday.
        /// </summary>
        protected DateTime GetWeekDay(DateTime date, DayOfWeek day = DayOfWeek.Monday)
        {
            if (date.DayOfWeek == day)
                return date;

            // Sunday is treated as day 7 so that the target falls at the end of a Monday-based
            // week.
            int weekDay = day == DayOfWeek.Sunday ? 7 : (int)day;

            // For example, a Wednesday (3) with a Monday target moves 1 - 3 = -2 days, and with a
            // Sunday target it moves 7 - 3 = +4 days. A Sunday input (0) with a Monday target
            // moves forward one day, to the next Monday.
            return date.AddDays(weekDay - (int)date.DayOfWeek);
        }

        /// <summary>
        /// Returns the given day of the week (Monday by default) for year and week of year.
        /// </summary>
        /// <param name="weekOfYear"> weekOfYear is ISO 8601 week. 
        /// Week 53 of 2004 is valid, but returns Monday 3. January 2005. 
        /// Week 12 of year 2011 is Monday 14. March 2011.
        /// </param>
        /// <returns> The given day of the week </returns>
        protected DateTime GetWeekDay(int year, int weekOfYear, DayOfWeek day = DayOfWeek.Monday)
        {
            var jan1 = new DateTime(year, 1, 1);
            // The offset runs from -2 to +4 days: a Sunday January 1 moves forward four days, and
            // a Friday one moves back one day into the previous year.
            var daysOffset = (int)DayOfWeek.Thursday - (int)jan1.DayOfWeek;

            var firstThursday = jan1.AddDays(daysOffset);
            // The week number comes from the current culture's calendar; only the rule and the
            // first day of the week are fixed here.
            var firstWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            var weekNum = weekOfYear; 
            // If the first Thursday already lies in week 1, the week count is reduced by one so
            // that adding weeks lands on the Thursday of the requested week.
            if (firstWeek == 1)  //To se taky stáva
                weekNum -= 1;
            var result = firstThursday.AddDays(weekNum * 7);
            // Monday is Thursday - 3 and Sunday is Thursday + 3; for example, week 12 with a first
            // Thursday in week 1 is that Thursday + 77 days - 3.
            return result.AddDays(day == DayOfWeek.Sunday ? 3 : (int)day - (int)DayOfWeek.Thursday);
        }

        /// <summary>
        /// Set &lt;DateOfSale><LastDateOfSale> values from &lt;period>.
        /// File is week file. Compute week monday as &lt;DateOfSale> &lt;LastDateOfSale> is sunday.
        /// </summary>
        /// <param name="period">weekOfYear is ISO 8601 week. 
        /// Week 53 of 2004 is valid, but returns Monday 3. January 2005. 
        /// Week 12 of year 2011 is Monday 14. March 2011.
        /// </param>
        /// <param name="year">If 0 current year is taken.</param>
        protected void SetWeekSaleDates(ReportFile file, int period, int year = 0)
        {
            if (year == 0)
            {//Get current year min. ISO 8601 week
                // A period larger than the current invariant-calendar week must belong to last
                // year: in week 3, period 50 resolves to the previous year.
                var week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(DateTime.Today, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                year = DateTime.Today.Year;
                if (period > week)
                {//last year
                    year--;
                }
            }
            // DateOfSale becomes the Monday and LastDateOfSale the Sunday of that ISO week.
            file.DateOfSale = GetWeekDay(year, period);
            file.LastDateOfSale = GetWeekDay(year, period, DayOfWeek.Sunday);
        }

        protected void SetMonthlySaleDates(ReportFile file, int period, int year = 0)
        {
            if (year == 0)
            {//Get current year
                year = DateTime.Today.Year;
                // The current month itself also counts as last year, so in March a period of 3
                // resolves to March of the previous year.
                if (period >= DateTime.Today.Month)
                {//last year
                    year--;
                }
            }
            // A period outside 1 to 12 makes the DateTime constructor throw.
            file.DateOfSale = new DateTime(year, period, 1);
            // This gives the last day of the month, for example 28 or 29 for February.
            file.LastDateOfSale = file.DateOfSale.AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// A subclass that gets files from a mailbox must override this method; GetNewFilesAsync
        /// calls it for each resolved attachment.
        /// </summary>
        protected virtual Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReportFile> GetExistingFile(DateTime dateOfSale, string filename, byte[] content, TypeOfFile typeOfFile, DateTime lastDateOfSale, DistributorBranch branch, CancellationToken cancellationToken)
        {
            // The lookup uses only the branch, the dates and the file type, so the filename and
            // content are passed in but not used.
            return ReportFileDao.GetExistingFile(branch, dateOfSale, typeOfFile, lastDateOfSale, cancellationToken);
        }
    }
}
