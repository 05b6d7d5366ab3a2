/*
 * Data access for the sales-data processor, built on one NHibernate session whose underlying SQL
 * Server connection is also reused by raw ADO.NET commands and data adapters. It reports import
 * progress, acknowledges regeneration requests, and classifies incoming mail attachments by
 * matching the mail subject and file name against per-branch regex patterns. It sends the
 * processing notification email, whose Excel attachment comes from GenerateExcelReport, which runs
 * an embedded SQL script through ExecuteDataSet and writes each result set with AddSheet. The
 * remaining members run stored procedures for exports, upload records and statistics. The only
 * state besides the session is the Environment row cached by GetEnvironment, which NotifyAsync
 * relies on for recipients and mail credentials.
 */
using Spring.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using NHibernate;
using NHibernate.Linq;
using dalnetix.Data.Sql;
using Welvolor.SalesDataProcessor.Domain;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using Welvolor.Fedicom;
using Welvolor.Notification;
using MimeKit;
using System.Collections.Concurrent;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Distributor = Welvolor.SalesDataProcessor.Domain.Distributor;
using Period = Welvolor.SalesDataProcessor.Domain.Period;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Values;
using Dalnetix.TOrder.Export.Custom;
using Dalnetix.TOrder.Service.Contract;
using dalnetix.Core.Objects;
using FluentNHibernate.Conventions;
using SevenZip;
using Welvolor.SalesDataProcessor.Domain.Dto;
using PRIVONOR.Core;
using FileMode = System.IO.FileMode;
using Microsoft.Data.SqlClient;
using SqlParameter = Microsoft.Data.SqlClient.SqlParameter;

namespace Welvolor.SalesDataProcessor.Service
{
    /// <summary>
    /// Holds a per-instance Environment cache, so an instance should live no longer than the
    /// session it wraps; the class neither opens nor disposes that session.
    /// </summary>
    public class CommonDao
    {
        /// <summary>
        /// Shared by LINQ queries and by the SqlCommand and SqlDataAdapter calls below, which cast
        /// its connection to SqlConnection and so require the SQL Server client provider.
        /// </summary>
        private readonly ISession _session;

        private static readonly ILogger Log = Serilog.Log.ForContext<CommonDao>();

        /// <summary>
        /// Filled lazily by GetEnvironment and never refreshed, so changes to the Environment row
        /// made after the first load are not seen by this instance.
        /// </summary>
        private Domain.Environment _environment;

        /// <summary>
        /// Command timeout in seconds as ADO.NET defines it, so 600 allows each long-running
        /// procedure or script up to ten minutes.
        /// </summary>
        internal const int LongSqlTimeout = 600;

        public CommonDao(ISession session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns a deferred query, so callers can add filters before it runs; a null distributor
        /// makes the first condition true and yields every branch.
        /// </summary>
        public IQueryable<DistributorBranch> ListBranches(Distributor distributor = null)
        {
            return _session.Query<DistributorBranch>()
                .Where(b => distributor == null || b.Distributor == distributor);
        }

        /// <summary>
        /// Runs two queries. LastChange is the newest ModifiedDate of any report file, or the
        /// default value when there are none. Groups counts the Sales, Discount and Stock files
        /// that are not yet Acknowledged, one entry per type and state pair, sorted by type and
        /// then state. For example, three Sales files with two in one state and one in another give
        /// two Sales entries, with counts 2 and 1.
        /// </summary>
        public async Task<ProgressInfoDto> GetProgressInfo(CancellationToken cancellationToken)
        {
            var res = new ProgressInfoDto();
            res.LastChange = await _session.Query<ReportFileNoContent>().Select(f => f.ModifiedDate).OrderByDescending(d => d).FirstOrDefaultAsync(cancellationToken);
            res.Groups = await _session.Query<ReportFileNoContent>()
                .Where(f => f.ProcessState != ProcessStateType.Acknowledged &&
                            (f.FileType == TypeOfFile.Sales || f.FileType == TypeOfFile.Discount ||
                             f.FileType == TypeOfFile.Stock)).GroupBy(f => new { f.FileType, f.ProcessState })
                .OrderBy(g => g.Key.FileType).ThenBy(g => g.Key.ProcessState).Select(g => new ProgressInfoDto.FileCount
                {
                    Type = g.Key.FileType,
                    State = g.Key.ProcessState,
                    Count = g.Count()
                }).ToListAsync(cancellationToken);
            return res;
        }

        /// <summary>
        /// Pending acknowledgement means processed but not yet acknowledged; this query feeds both
        /// GetRequestsPeriodsAsync and AcknowledgeRegenRequests, so the two always see the same set
        /// of requests.
        /// </summary>
        private IQueryable<RegenRequest> GetRequestsForAcknowledge()
        {
            return _session.Query<RegenRequest>().Where(r => r.DateAcknowledged == null && r.DateProcessed != null)
                .OrderBy(r => r.RequestFrom);
        }

        /// <summary>
        /// Distinct is applied in the query, so several requests with the same From/To pair produce
        /// one entry; either bound may be null.
        /// </summary>
        public Task<List<KeyValuePair<DateTime?, DateTime?>>> GetRequestsPeriodsAsync(CancellationToken cancellationToken)
        {
            return GetRequestsForAcknowledge().Select(r => new KeyValuePair<DateTime?, DateTime?>(r.RequestFrom, r.RequestTo)).Distinct().ToListAsync(cancellationToken);
        }

        public Task ResetAllRequestedFilesAsync(CancellationToken cancellationToken)
        {
            // Uses its own timeout of 100 * 60 = 6000 seconds, which is far longer than
            // LongSqlTimeout.
            return _session.CreateSQLQuery("exec RegenerationRequest_ResetAllRequestedFiles").SetTimeout(100 * 60).ExecuteUpdateAsync(cancellationToken);
        }

        /// <summary>
        /// Reloads the pending requests and stamps each one whose (RequestFrom, RequestTo) pair
        /// equals an entry in periods; KeyValuePair equality compares both parts, so a null bound
        /// matches only a null bound. A request that became pending after periods was read is also
        /// stamped if it shares a period. All updates go through one transaction; if the loop
        /// throws before the commit, disposing the transaction rolls the changes back.
        /// </summary>
        public async Task AcknowledgeRegenRequests(List<KeyValuePair<DateTime?, DateTime?>> periods, CancellationToken cancellationToken)
        {
            // The "d" format prints the short date; a null bound prints as empty text.
            Log.Information("Acknowledging regeneration requests for periods: " + string.Join(", ", periods.Select(kvp => $"{kvp.Key:d} - {kvp.Value:d}")));
            var requests = await GetRequestsForAcknowledge().ToListAsync(cancellationToken);
            using var trn = _session.BeginTransaction();
            foreach (var request in requests)
            {
                var period = new KeyValuePair<DateTime?, DateTime?>(request.RequestFrom, request.RequestTo);
                if (periods.Contains(period))
                {
                    request.DateAcknowledged = DateTime.Now;
                    await _session.SaveAsync(request, cancellationToken);
                }
            }
            await trn.CommitAsync(cancellationToken);
        }

        /// <summary>
        /// Only branches that have a subject pattern and at least one file pattern are loaded;
        /// subject matching then happens in memory. For each matching branch, the upper-cased file
        /// name is tested against the Sales pattern, then Address, then Product, and the first hit
        /// fills in the result and returns true. For example, "sales_01.csv" becomes
        /// "SALES_01.CSV", and a Sales pattern of "^SALES" makes it a Valid Sales file. Patterns
        /// must therefore match upper-case text unless they ignore case themselves.
        /// </summary>
        public async Task<bool> Resolve(ResolveResult file, CancellationToken cancellationToken)
        {
            var distributorBranches = await
                _session.Query<DistributorBranch>()
                    .Where(f =>
                        f.EmailSubject != null &&
                        (f.SalesFile != null || f.ProductFile != null || f.AddressFile != null))
                    .ToListAsync(cancellationToken);
            // Branches are tried in the order the query returns them, so when several branches
            // match, the first one wins.
            foreach (var distributorBranch in distributorBranches.Where(b => MatchMailSubject(b, file.MessageSubject)))
            {
                var fileName = file.FileName.ToUpperInvariant();
                if (distributorBranch.SalesFile != null && Regex.IsMatch(fileName, distributorBranch.SalesFile))
                {
                    file.Severity = ProblemSeverityType.Valid;
                    file.TypeOfFile = TypeOfFile.Sales;
                }
                else if (distributorBranch.AddressFile != null &&
                         Regex.IsMatch(fileName, distributorBranch.AddressFile))
                {
                    file.Problem = "File is a list of addresses";
                    file.Severity = ProblemSeverityType.Warning;
                    file.TypeOfFile = TypeOfFile.Address;
                }
                else if (distributorBranch.ProductFile != null &&
                         Regex.IsMatch(fileName, distributorBranch.ProductFile))
                {
                    file.Problem = "File is a list of products";
                    file.Severity = ProblemSeverityType.Warning;
                    file.TypeOfFile = TypeOfFile.ProductFile;
                }
                else
                {
                    // The subject matched, but no file pattern of this branch fits, so the next
                    // branch with a matching subject is tried.
                    continue;
                }
                file.DistributorId = distributorBranch.Distributor.Id;
                file.DistributorBranchName = distributorBranch.Name;
                file.DistributorBranchId = distributorBranch.Id;
                return true;
            }
            // Reached only when no branch matches both subject and file name; these values
            // overwrite anything already set on the result.
            file.Problem = "File has no pattern specified (see web.config)";
            file.Severity = ProblemSeverityType.Error;
            file.TypeOfFile = TypeOfFile.Unknown;
            return false;
        }

        /// <summary>
        /// A blank pattern never matches. Regex.IsMatch throws on a null subject, so callers must
        /// pass a non-null string. A mismatch is logged at Debug level only.
        /// </summary>
        public static bool MatchMailSubject(DistributorBranch branch, string subject)
        {
            if (string.IsNullOrWhiteSpace(branch.EmailSubject)) return false;
            if (Regex.IsMatch(subject, branch.EmailSubject)) return true;
            Log.Debug($"Subject '{subject}' doesn't match '{branch.EmailSubject}'");
            return false;
        }

        public Task SaveAsync(object obj, CancellationToken cancellationToken)
        {
            // NHibernate decides whether to insert or update from the entity's identifier. No
            // transaction or flush happens here, so the write reaches the database only when the
            // caller flushes or commits.
            return _session.SaveOrUpdateAsync(obj, cancellationToken);
        }

        public Task<T> GetAsync<T>(int id, CancellationToken cancellationToken)
        {
            return _session.GetAsync<T>(id, cancellationToken);
        }

        public void Save(object obj)
        {
            _session.SaveOrUpdate(obj);
        }

        /// <summary>
        /// When the table is empty the result is null and nothing is cached, so every later call
        /// queries again until a row exists.
        /// </summary>
        public async Task<Domain.Environment> GetEnvironment(CancellationToken cancellationToken)
        {
            if (_environment == null)
                _environment = await _session.Query<Domain.Environment>().FirstOrDefaultAsync(cancellationToken);
            return _environment;
        }

        public T Get<T>(int id)
        {
            return _session.Get<T>(id);
        }

        /// <summary>
        /// Opens its own transaction; the commit flushes the delete immediately, unlike SaveAsync.
        /// </summary>
        public async Task DeleteAsync(object obj, CancellationToken cancellationToken)
        {
            var trn = _session.BeginTransaction();
            await _session.DeleteAsync(obj, cancellationToken);
            await trn.CommitAsync(cancellationToken);
        }


        /// <summary>
        /// Get pharmacies that have exactly one distinct institution ICO in the period
        /// </summary>
        public async Task<Dictionary<int, string>> GetUniqueIcoForVdls(DateTime from, DateTime to)
        {
            // Distinct (PharmacyVdl, Ico) pairs are fetched from the database with both date
            // bounds inclusive and null or empty ICOs excluded; grouping happens in memory. For
            // example, a VDL seen with ICO A and ICO B forms a group of two and is dropped, while
            // a VDL seen with ICO A in many rows collapses to one pair and maps to A. Cancellation
            // is not observed.
            return (await _session.Query<ParsedSales>().Where(s => s.Date >= from && s.Date <= to && s.Ico != null && s.Ico != "")
                .Select(s => new { s.PharmacyVdl, s.Ico }).Distinct().ToListAsync(CancellationToken.None))
                .GroupBy(x => x.PharmacyVdl).Where(g => g.Count() == 1).ToDictionary(g => g.Key, g => g.First().Ico);
        }

        /// <summary>
        /// Collects recipients, returns early when there are none, lists the distributor branches
        /// covered by acknowledged Sales files, builds a multipart message with text, HTML and an
        /// optional Excel report, and sends it with the cached Environment credentials.
        /// </summary>
        public async Task NotifyAsync(Period period, CancellationToken cancellationToken)
        {
            Domain.Environment environment = await GetEnvironment(cancellationToken);
            // RemoveEmptyEntries drops empty segments, so "a;;b;" gives two entries; entries are
            // not trimmed, and spaces stay for InternetAddress.TryParse to judge.
            var emailList = environment.NotificationEmails?.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
            if (environment.NotificationRoleGroupId != null)
            {
                // The user DAO is resolved by name from the global service locator, not from this
                // session.
                var usrD = global::Dalnetix.Core.ServiceLocator.Locator.Get<IUserDao>("UserDao");
                emailList.AddRange(usrD.GetUsers(environment.NotificationRoleGroupId.Value).Select(u => u.Email).Distinct().Where(em => !string.IsNullOrWhiteSpace(em)));
            }
            // Returning here also skips running the report script.
            if (emailList.Count == 0) return;
            // A file counts when its sale range overlaps the period: it starts on or before the
            // period end and ends on or after the period start. For example, for a March period, a
            // file from late February to early March is included, while an April file is not.
            var branches = await _session.Query<ReportFile>().Where(f => f.FileType == TypeOfFile.Sales && f.ProcessState == ProcessStateType.Acknowledged && f.DateOfSale <= period.DateTo && f.LastDateOfSale >= period.DateFrom).Select(f => f.DistributorBranch.Name).OrderBy(n => n).Distinct().ToListAsync(cancellationToken);
            var branchesString = string.Join(", ", branches);

            // The name of the first organization-type org unit; when there is none the value is
            // null, and the subject shows nothing in its place.
            var repository = TelsaVio.Data.Sql.OrgUnitDO.Instance.List(TelsaVio.Core.Values.OrgUnitVO.OrgUnitType.Organization).FirstOrDefault()?.OrgUnitName;

            var message = new MimeMessage();
            message.From.Add(MimeKit.InternetAddress.Parse("Sales Data <noreply@sales-data.example>"));
            // The custom formats print day and month without leading zeros, separated by ". "; the
            // space after the colon in the second placeholder is part of the format, so it appears
            // in the output.
            message.Subject = $"Prodejní data zpracována {repository} (Období: {period.DateFrom:d. M.} - {period.DateTo: d. M. yyyy})";

            // build TEXT version
            var text = new TextPart(MimeKit.Text.TextFormat.Text)
            {
                Text = $@"Dobrý den,

prodejní data za období {period.DateFrom: d. M. yyyy} – {period.DateTo: d. M. yyyy} byla úspěšně zpracována. Podrobnosti naleznete v přiloženém kontrolním reportu.

V přiloženém reportu prosím zkontrolujte následující oblasti:

* Nově založené instituce – přehled institucí nově přidaných z prodejního hlášení.
* Párování nových institucí – propojení nových institucí z prodejního hlášení s institucemi ve Vaší databázi.
* Párování nových produktů – propojení nových produktů z prodejního hlášení s produkty ve Vaší databázi.
* Vyřazené prodeje – přehled prodejů vyloučených ze zpracování z důvodu vyřazení příslušného produktu nebo instituce.
* Produkty bez prodejů za 6m – přehled produktů bez zaznamenaného prodeje za posledních 6 měsíců
* Instituce bez prodejů za 6m – přehled institucí bez zaznamenaného prodeje za posledních 6 měsíců. Nepotřebné instituce můžete pro lepší přehlednost databáze nechat skrýt prostřednictvím funkce Žádost o změnu.
* Zpracované soubory – přehled importovaných souborů, celkový počet kusů nahlášených distributory a skutečný počet kusů importovaných do Vaší prodejní databáze.
* Přehled distributorských skladů: {branchesString}

Termín pro reklamaci

Případnou reklamaci nám prosím zašlete nejpozději do termínu následujícího zpracování prodejních dat. Později uplatněné požadavky budou řešeny standardním procesem.

Předmět reklamace

Reklamovat lze:

* párování lékáren,
* párování produktů,
* vyřazené prodeje,
* rozdíl v počtu kusů oproti hlášení distributora.

Reklamaci může podat pouze osoba odpovědná za CRM uvedená ve smlouvě.

Děkujeme za spolupráci.

S pozdravem

Tým PRIVONOR"
            };

            // build HTML version
            var html = new TextPart(MimeKit.Text.TextFormat.Html)
            {
                Text = $@"<html>
<body style=""font-family: Segoe UI, Arial, sans-serif; font-size: 14px; color: #333333;"">
<p>Dobrý den,</p>

<p>prodejní data za období {period.DateFrom: d. M. yyyy} – {period.DateTo: d. M. yyyy} byla úspěšně zpracována. Podrobnosti naleznete v přiloženém kontrolním reportu.</p>

<p>V přiloženém reportu prosím zkontrolujte následující oblasti:</p>

<ul>
<li><b>Nově založené instituce</b> – přehled institucí nově přidaných z prodejního hlášení.</li>
<li><b>Párování nových institucí</b> – propojení nových institucí z prodejního hlášení s institucemi ve Vaší databázi.</li>
<li><b>Párování nových produktů</b> – propojení nových produktů z prodejního hlášení s produkty ve Vaší databázi.</li>
<li><b>Vyřazené prodeje</b> – přehled prodejů vyloučených ze zpracování z důvodu vyřazení příslušného produktu nebo instituce.</li>
<li><b>Produkty bez prodejů za 6m</b> – přehled produktů bez zaznamenaného prodeje za posledních 6 měsíců</li>
<li><b>Instituce bez prodejů za 6m</b> – přehled institucí bez zaznamenaného prodeje za posledních 6 měsíců. Nepotřebné instituce můžete pro lepší přehlednost databáze nechat skrýt prostřednictvím funkce Žádost o změnu.</li>
<li><b>Zpracované soubory</b> – přehled importovaných souborů, celkový počet kusů nahlášených distributory a skutečný počet kusů importovaných do Vaší prodejní databáze.</li>
<li><b>Přehled distributorských skladů:</b> {branchesString}</li>
</ul>

<p><b>Termín pro reklamaci</b></p>

<p>Případnou reklamaci nám prosím zašlete nejpozději do termínu následujícího zpracování prodejních dat. Později uplatněné požadavky budou řešeny standardním procesem.</p>

<p><b>Předmět reklamace</b></p>

<p>Reklamovat lze:</p>

<ul>
<li>párování lékáren,</li>
<li>párování produktů,</li>
<li>vyřazené prodeje,</li>
<li>rozdíl v počtu kusů oproti hlášení distributora.</li>
</ul>

<p>Reklamaci může podat pouze osoba odpovědná za CRM uvedená ve smlouvě.</p>

<p>Děkujeme za spolupráci.</p>

<p>S pozdravem</p>

<p><b>Tým PRIVONOR</b></p>
</body>
</html>"
            };

            // The text and HTML parts are alternatives of the same content; wrapping them in
            // multipart/mixed lets the report be added as a sibling attachment.
            var alternative = new MultipartAlternative { text, html };
            var mixed = new Multipart("mixed");
            mixed.Add(alternative);
            message.Body = mixed;
            // Duplicate addresses are removed first; addresses that fail to parse are logged and
            // skipped, while the rest are added.
            foreach (var em in emailList.Distinct())
            {
                if (!InternetAddress.TryParse(em, out var addr))
                    Log.Warning("Invalid user mail address {Email}", em);
                else
                    message.To.Add(addr);
            }
            // Null means the report query failed and was already logged; the mail is then sent
            // without an attachment. The using disposes the stream only after the send finishes.
            using var excel = GenerateExcelReport(period, cancellationToken);
            if (excel != null)
            {
                // Rewinding is required because SaveAs leaves the position at the end, and the
                // content is read from the current position.
                excel.Seek(0, SeekOrigin.Begin);
                var mimePart = new MimePart("application", "vnd.openxmlformats-officedocument.spreadsheetml.sheet")
                {
                    FileName = $"SD Report - {period.DateFrom:yyyy-MM-dd}-{period.DateTo:yyyy-MM-dd}.xlsx",
                    // read directly the stream
                    Content = new MimeContent(excel, ContentEncoding.Default),
                    ContentTransferEncoding = ContentEncoding.Base64
                };

                // The attachment disposition makes mail clients offer the part as a downloadable
                // file rather than show it inline.
                mimePart.ContentDisposition = new ContentDisposition("attachment");


                mixed.Add(mimePart);
            }

            // Port 587 is fixed; the server comes from MailOptions, and the account and password
            // come from the Environment row.
            await new MailSender(MailOptions.Instance.Server, environment.MailBox, environment.MailPassword, 587).SendEmailAsync(message, cancellationToken);
        }

        /// <summary>
        /// The embedded script must return at least eight result sets, because indexes 0 through 7
        /// are read. Only the query step is guarded, so a failure there returns null, while errors
        /// while building the workbook propagate. The returned stream is positioned at its end, and
        /// the caller owns and must dispose it.
        /// </summary>
        public MemoryStream GenerateExcelReport(Period period, CancellationToken cancellationToken)
        {
            var sqlQuery = global::Dalnetix.Core.StringHelper.ReadResource(typeof(CommonDao).Assembly, "Scripts.EmailNotificationScript.sql");
            DataSet ds;
            try
            {
                ds = ExecuteDataSet(sqlQuery, GetSqlParameters(period));
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to generate export report");
                return null;
            }
            // Sheets are added in display order, not in result-set order; for example, result set
            // 3 becomes the first report sheet and result set 7 becomes the fifth.
            var wb = Welvolor.SalesDataProcessor.Providers.Utils.ExcelUtil.CreateWorkbook();
            AddSheet(wb, "Nově založené instituce", ds.Tables[3]);
            AddSheet(wb, "Nové instituce párování", ds.Tables[0]);
            AddSheet(wb, "Instituce bez prodejů za 6m", ds.Tables[1]);
            AddSheet(wb, "Nové produkty", ds.Tables[4]);
            AddSheet(wb, "Nové produkty párování", ds.Tables[7]);
            AddSheet(wb, "Produkty bez prodejů za 6m", ds.Tables[2]);
            AddSheet(wb, "Vyřazené prodeje", ds.Tables[5]);
            AddSheet(wb, "Zpracované soubory", ds.Tables[6]);
            // Runs after all report sheets are appended, so index 0 refers to the sheet the new
            // workbook already held rather than to a report sheet.
            wb.Worksheets[0].Remove();

            var res = new MemoryStream();
            wb.SaveAs(res);
            return res;
        }


        /// <summary>
        /// The parameter names must match the variables used in the embedded script. A fresh array
        /// is built on each call, because a SqlParameter can belong to only one command's
        /// collection at a time.
        /// </summary>
        private static SqlParameter[] GetSqlParameters(Period period)
        {
            return new[]
            {
                new SqlParameter("@dateFrom", period.DateFrom),
                new SqlParameter("@dateTo", period.DateTo)
            };
        }

        /// <summary>
        /// Appends a sheet, writes the table with its column names as a header row starting at cell
        /// (1,1), autofits the columns, then centers and bolds the first row, which holds that
        /// header.
        /// </summary>
        private static void AddSheet(Syncfusion.XlsIO.IWorkbook wb, string name, DataTable dt)
        {
            var sheet = wb.Worksheets.Create();
            sheet.Name = name;
            sheet.ImportDataTable(dt, true, 1, 1);
            Welvolor.SalesDataProcessor.Providers.Utils.ExcelUtil.AutofitColumns(sheet);
            sheet.Rows[0].CellStyle.HorizontalAlignment = Syncfusion.XlsIO.ExcelHAlign.HAlignCenter;
            sheet.Rows[0].CellStyle.Font.Bold = true;
        }

        /// <summary>
        /// Calls the procedure on the session's connection without setting a Transaction, so it
        /// fails if a local transaction is open on that connection. Columns are mapped by name:
        /// unknown columns are ignored, and DBNull values leave the DTO property at its default.
        /// </summary>
        public async Task<List<SummaryDto>> GetStatisticsAsync(DateTime dateOfSale, FileSummaryType? summaryType, CancellationToken cancellationToken)
        {
            using var cmd = new SqlCommand("FileSummary_Report", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@TerritoryId", SqlDbType.Int);
            cmd.Parameters.Add("@CompanyId", SqlDbType.Int);
            cmd.Parameters.Add("@DateOfSale", SqlDbType.Date);
            cmd.Parameters.Add("@SummaryType", SqlDbType.VarChar, 20);
            cmd.Parameters["@DateOfSale"].Value = dateOfSale;
            // The cast to object lets ?? combine the enum name string with DBNull; a null summary
            // type is sent as SQL NULL.
            cmd.Parameters["@SummaryType"].Value = (object) summaryType?.ToString() ?? DBNull.Value;
            // The reader is disposed when the method returns, which frees the session's shared
            // connection for later commands.
            using var reader = await cmd.ExecuteReaderAsync(cancellationToken);
            var res = new List<SummaryDto>();
            while (await reader.ReadAsync(cancellationToken))
            {
                var dto = new SummaryDto();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.GetValue(i) is DBNull) continue;
                    switch (reader.GetName(i))
                    {
                        case "ProductCode":
                            dto.ProductCode = reader.GetString(i);
                            break;
                        case "ProductName":
                            dto.ProductName = reader.GetString(i);
                            break;
                        case "ActualValue":
                            dto.ActualValue = reader.GetInt32(i);
                            break;
                        case "DistributorBranch":
                            dto.DistributorBranch = reader.GetString(i);
                            break;
                        case "Distributor":
                            dto.Distributor = reader.GetString(i);
                            break;
                        case "PreviousValue":
                            dto.PreviousValue = reader.GetInt32(i);
                            break;
                        case "YearAverage":
                            // The column is read as decimal, so its SQL type must be decimal or
                            // numeric, or GetDecimal throws.
                            dto.YearAverage = Convert.ToDouble(reader.GetDecimal(i));
                            break;
                    }
                }
                res.Add(dto);
            }
            return res;
        }

        /// <summary>
        /// Returns the first column of the first row, which must be an int; a null or another type
        /// makes the cast throw.
        /// </summary>
        public async Task<int> DalnetixExportAsync(Period period, bool keepCurrentData, CancellationToken cancellationToken)
        {
            using var cmd = new SqlCommand("ParsedDataSale_dalnetixExport", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime);
            cmd.Parameters.Add("@DateTo", SqlDbType.DateTime);
            cmd.Parameters.Add("@KeepCurrentData", SqlDbType.Bit);
            cmd.Parameters["@DateFrom"].Value = period.DateFrom;
            cmd.Parameters["@DateTo"].Value = period.DateTo;
            cmd.Parameters["@KeepCurrentData"].Value = keepCurrentData;
            return (int)await cmd.ExecuteScalarAsync(cancellationToken);
        }
        public async Task SalesUpload(Period period, string loggedUser = "DataAdmin", CancellationToken cancellationToken = new CancellationToken())
        {
            using var cmd = new SqlCommand("proc_T5014_SALESUPLOAD_save", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@ID_5014", SqlDbType.Int);
            cmd.Parameters.Add("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add("@DATEFROM_5014", SqlDbType.DateTime);
            cmd.Parameters.Add("@DATETO_5014", SqlDbType.DateTime);
            cmd.Parameters.Add("@UPLOADDATE_5014", SqlDbType.DateTime);
            cmd.Parameters.Add("@UPLOADUSER_5014", SqlDbType.NVarChar, 50);
            cmd.Parameters.Add("@STATUS_5014", SqlDbType.NVarChar, 20);
            cmd.Parameters["@ID_5014"].Direction = ParameterDirection.Output;
            cmd.Parameters["@ID_3800_PERIOD"].Value = period.Id;
            if (period.DateFrom.Year > 1970)
                cmd.Parameters["@DATEFROM_5014"].Value = period.DateFrom;
            if (period.DateTo.Year > 1970)
                if (period.DateTo.Year < 2999)
                    cmd.Parameters["@DATETO_5014"].Value = period.DateTo;
            cmd.Parameters["@UPLOADDATE_5014"].Value = DateTime.Now;
            cmd.Parameters["@UPLOADUSER_5014"].Value = loggedUser;
            cmd.Parameters["@STATUS_5014"].Value = "Upload";
            await cmd.ExecuteNonQueryAsync(cancellationToken);
        }
        /// <summary>
        /// Follows the same call pattern as DalnetixExportAsync and returns the procedure's scalar
        /// int result.
        /// </summary>
        public async Task<int> StockExport(Period period, CancellationToken cancellationToken)
        {
            using var cmd = new SqlCommand("ParsedStock_dalnetixExport", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime);
            cmd.Parameters.Add("@DateTo", SqlDbType.DateTime);
            // @KeepCurrentData is declared but never given a value here, unlike in
            // DalnetixExportAsync.
            cmd.Parameters.Add("@KeepCurrentData", SqlDbType.Bit);
            cmd.Parameters["@DateFrom"].Value = period.DateFrom;
            cmd.Parameters["@DateTo"].Value = period.DateTo;
            return (int)await cmd.ExecuteScalarAsync(cancellationToken);
        }
        /// <summary>
        /// Follows the same pattern as StockExport, but for institution stock; the scalar result
        /// must be an int.
        /// </summary>
        public async Task<int> InstitutionStockExport(Period period, CancellationToken cancellationToken)
        {
            using var cmd = new SqlCommand("ParsedInstitutionStock_dalnetixExport", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime);
            cmd.Parameters.Add("@DateTo", SqlDbType.DateTime);
            cmd.Parameters.Add("@KeepCurrentData", SqlDbType.Bit);
            cmd.Parameters["@DateFrom"].Value = period.DateFrom;
            cmd.Parameters["@DateTo"].Value = period.DateTo;
            return (int)await cmd.ExecuteScalarAsync(cancellationToken);
        }
        /// <summary>
        /// Takes only the two date parameters; as with the other exports, the scalar result must be
        /// an int.
        /// </summary>
        public async Task<int> DiscountExport(Period period, CancellationToken cancellationToken)
        {
            using var cmd = new SqlCommand("ParsedDiscount_dalnetixExport", (SqlConnection)_session.Connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = LongSqlTimeout;
            cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime);
            cmd.Parameters.Add("@DateTo", SqlDbType.DateTime);
            cmd.Parameters["@DateFrom"].Value = period.DateFrom;
            cmd.Parameters["@DateTo"].Value = period.DateTo;
            return (int)await cmd.ExecuteScalarAsync(cancellationToken);
        }

        /// <summary>
        /// For each distributor, finds approved institution-code rows whose customer code earlier
        /// pointed to a different institution. It then takes Sales and Discount files within that
        /// code's validity window that were last modified before the code changed. A missing
        /// VALIDFROM or VALIDTO is treated as an open bound through ISNULL. The result is one row
        /// per distributor name, with the earliest DateOfSale and latest LastDateOfSale among those
        /// files.
        /// </summary>
        public List<DistributorMapChangeResult> CheckMappingChanges()
        {
            var data = ExecuteDataSet(@"select dd.Name, min(f.DateOfSale) MinDate, max(f.LastDateOfSale) MaxDate
from T5011_DISTRIB_INST_CODE dic
join T5010_DISTRIBUTOR d on d.ID_5010 = dic.ID_5010_DISTRIBUTOR
join T5011_DISTRIB_INST_CODE oldCode on oldCode.CHANGEDATE_5011 < dic.CHANGEDATE_5011
	and dic.ID_5010_DISTRIBUTOR = oldCode.ID_5010_DISTRIBUTOR
	and oldCode.CUSTOMER_CODE_5011 = dic.CUSTOMER_CODE_5011 and dic.ID_0012_INSTITUTION <> oldCode.ID_0012_INSTITUTION
join Distributor dd on dd.[Key] = d.KEY_5010 collate Latin1_General_CI_AI
join DistributorBranch b on b.DistributorId = dd.DistributorId
join ReportFile f on f.DistributorBranchId = b.DistributorBranchId and f.FileType in ('Sales', 'Discount')
	and f.DateOfSale <= isnull(dic.VALIDTO_5011, '9999-12-31') and f.LastDateOfSale >= isnull(dic.VALIDFROM_5011, '1900-1-1')
where dic.APPROVED_5011 is not null and dic.CHANGEUSER_5011 like 'AT%' and oldCode.CHANGEUSER_5011 not like 'MOB%'
    and dic.CHANGEDATE_5011 > '2016-1-1' and f.DateOfSale > '2016-1-1'
	and not(dic.APPROVED_5011 = 0 and dic.FLAG_5011 = 'D')
    and f.ModifiedDate < dic.CHANGEDATE_5011
group by dd.Name");
            // The date columns may be DBNull and map to null, while Name is cast directly and so
            // must not be null.
            return data.Tables[0].Rows.Cast<DataRow>().Select(dr => new DistributorMapChangeResult
            {
                DistributorName = (string)dr["Name"],
                MinDate = dr["MinDate"] is DBNull ? null : (DateTime?)dr["MinDate"],
                MaxDate = dr["MaxDate"] is DBNull ? null : (DateTime?)dr["MaxDate"]
            }).ToList();
        }
        /// <summary>
        /// Defaults to the session's connection. Fill opens the connection if it is closed and
        /// closes it afterwards, leaving an already open one open. Each result set becomes its own
        /// DataTable, in order, which is what the index lookups in GenerateExcelReport rely on.
        /// </summary>
        private DataSet ExecuteDataSet(string query, SqlParameter[] parameters = null, SqlConnection connection = null)
        {
            if (connection == null)
                connection = (SqlConnection)_session.Connection;
            using var da = new SqlDataAdapter(query, connection);
            if (parameters != null)
                da.SelectCommand.Parameters.AddRange(parameters);
            da.SelectCommand.CommandTimeout = LongSqlTimeout;
            var res = new DataSet();
            da.Fill(res);
            return res;
        }

    }
}
