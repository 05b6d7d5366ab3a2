/*
 * Builds distributor stock levels from SYLK spreadsheets attached to messages in an IMAP mailbox.
 * GetStockInfo calls DownloadFiles, which saves matching attachments as temp files and moves each
 * message to a Processed or Errors folder. It then takes a snapshot time from each file name and
 * parses the rows with ParseLine. Rows for the same product and time are merged.
 * GetStockDistributorId is not supported.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Stock;
using Welvolor.Notification;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.ET;
using MimeKit;
using Serilog;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ;

public partial class PhoenixKSStockProvider : IStockProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<PhoenixKSStockProvider>();

    private readonly ImapClient _imap;
    private readonly Guid _distributorId;

    public string Name => "Phoenix-KS";

    public bool StoreExactData => false;

    public PhoenixKSStockProvider(ImapClient imap, Guid distributorId)
    {
        _imap = imap;
        _distributorId = distributorId;
    }

    /// <summary>
    /// Only distributorId is read from the parameters; when it is null, the distributor given to
    /// the constructor is used.
    /// </summary>
    public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
    {
        distributorId ??= _distributorId;

        IEnumerable<string> files = DownloadFiles().Result;
        var stockData = new List<StockInfoDto>();
        foreach (string file in files)
        {
            Log.Information("Processing file {File}", file);

            // The file name must hold a 14-digit timestamp after "StockLevel"; otherwise the whole
            // call throws and no stock is returned.
            Match match = FileDateRegex().Match(Path.GetFileNameWithoutExtension(file));
            if (!match.Success)
            {
                throw new ArgumentOutOfRangeException(nameof(file), file, "Unable to get date from filename");
            }

            // Fourteen digits that form no valid date, such as month 13, pass the regex but fail
            // here and also throw.
            if (!DateTime.TryParseExact(match.Groups["date"].Value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date2))
            {
                throw new ArgumentOutOfRangeException(nameof(file), file, "Unable to parse date from filename");
            }

            date2 = date2.ToUtc();

            // Rows are read with the Windows-1250 code page, so the Czech column names used in
            // ParseLine match.
            var sylk = SylkParser.ParseFileWithHeader(file, System.Text.Encoding.GetEncoding(1250), 4);

            foreach (var line in sylk)
            {
                var stock = ParseLine(line);
                if (stock == null)
                {
                    continue;
                }

                // Rows are merged by product and file timestamp. Two rows of 5 and 3 for one
                // product in the same file become stock 8, with the batch cleared because it no
                // longer describes a single batch. Files with different timestamps stay separate
                // entries.
                var existing = stockData.FirstOrDefault(s => s.ProductId == stock.ProductId && s.Date == date2);
                if (existing != null)
                {
                    existing.Stock += stock.Stock;
                    existing.Batch = null;
                }
                else
                {
                    stock.DistributorId = distributorId.Value;
                    stock.Date = date2;
                    stockData.Add(stock);
                }
            }
        }

        return stockData;
    }

    private async Task<IEnumerable<string>> DownloadFiles()
    {
        var files = new List<string>();
        await foreach (MimeMessage? message in _imap.GetMessages(CancellationToken.None))
        {
            try
            {
                // Only attachments whose names match the stock file pattern are saved; others in
                // the message are ignored.
                IEnumerable<string>? messageFiles = ImapClient.GetAttachmentNames(message).Where(f => FileDateRegex().IsMatch(Path.GetFileName(f)));
                foreach (string file in messageFiles)
                {
                    string tempFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(file));
                    await using var fs = File.Create(tempFile);
                    await _imap.GetAttachment(message, file, fs, CancellationToken.None);
                    files.Add(tempFile);
                }

                // The message is moved only after all its matching attachments are saved. On any
                // error it goes to Errors instead, and files already saved from it stay in the
                // result list.
                await _imap.Move(message, "Processed");
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to process email from {From} at {Date}", message.From, message.Date);
                await _imap.Move(message, "Errors");
            }
        }

        return files;
    }

    [GeneratedRegex("\\w+StockLevel(?<date>\\d{14})_\\d+")]
    private static partial Regex FileDateRegex();

    private static StockInfoDto ParseLine(Dictionary<string, string> line)
    {
        // Rows are keyed by header text, so a missing column throws. An unknown Sukl code is
        // logged and returns null, which the caller skips.
        var sukl = line["SÚKL kód"];
        ProductDto p = Products.ET.FirstOrDefault(p => p.Sukl == sukl);
        if (p == null)
        {
            Log.Warning("Unable to find product with code {Code} called {Name}", sukl, line["Název výrobku"]);
            return null;
        }

        // The quantity is parsed with the invariant culture and truncated toward zero, so "12.7"
        // becomes 12.
        var quantity = (int)double.Parse(line["Množství"], CultureInfo.InvariantCulture);
        return new StockInfoDto
        {
            ProductId = p.Id,
            Batch = line["Šarže"],
            Stock = quantity
        };
    }

    public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
    {
        // Always throws, since this provider maps no distributor.
        throw new NotSupportedException();
    }
}
