/*
 * Builds current per-product stock figures for one distributor from spreadsheet attachments
 * received by email, and uses the base provider for past dates. GetStockInfo logs in to an IMAP
 * inbox and walks every message. It keeps only unread messages from the expected sender that carry
 * a matching .xlsx, matches each sheet row to a product and collects it, then marks the message
 * read so later calls skip it. Finally only rows from the newest stock date are kept, summed per
 * product. ImapHost, ImapUser and ImapPassword must be set before the first call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using MailKit;
using MailKit.Net.Imap;
using MimeKit;
using Syncfusion.XlsIO;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ
{
    public class Promedica : Dalnetix.TOrder.Service.Stock.WholesalerStockProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<Promedica>();
        
        /// <summary>
        /// A message is skipped when no mailbox in its From list equals this address; the
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        private const string Sender = "report@promedica-praha.cz";

        protected int ImapPort { get; set; } = 993;

        public Promedica()
        {
            Name = "Promedica";
        }

        protected string ImapHost { get; set; }
        protected string ImapUser { get; set; }
        protected string ImapPassword { get; set; }

        /// <summary>
        /// The stock source is the distributor itself, so the given id is returned unchanged and
        /// the other arguments are ignored.
        /// </summary>
        public override Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            return distributorId;
        }

        public override List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            // Only a date strictly before today goes to the base provider. A null date compares
            // false here, so it is read from the mailbox like today. backupDistributorId is not
            // passed on.
            if (date < DateTime.Today)
            {
                return base.GetStockInfo(distributorId, date, distributorInstitutionCode, noCache, templateId, institutionId, billToInstitutionId, FSMTypeKey);
            }

            using var client = new ImapClient();
            client.Connect(ImapHost, ImapPort, true);

            client.Authenticate(ImapUser, ImapPassword);

            var inbox = client.Inbox;
            // Write access is needed because each processed message gets the Seen flag at the end
            // of its try block.
            inbox.Open(FolderAccess.ReadWrite);
            
            // An empty inbox returns null, whereas a non-empty inbox with nothing usable returns
            // an empty list.
            if (inbox.Count == 0)
            {
                Log.Information("No messages");
                return null;
            }

            List<StockInfoDto> results = new List<StockInfoDto>();
            
            for (int i = 0; i < inbox.Count; i++)
            {
                var message = inbox.GetMessage(i);
                // Only the first attachment whose name ends in .xlsx and contains the fixed
                // phrase, both checked case-insensitively, is used.
                var attachment = message.Attachments.OfType<MimePart>().FirstOrDefault(a => a.FileName != null && a.FileName.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) && a.FileName.Contains("stav skladu", StringComparison.OrdinalIgnoreCase));

                if (attachment is null)
                {
                   continue;
                }

                if (message.From.OfType<MailboxAddress>().All(a => a.Address != Sender))
                {
                    continue;
                }

                // Flags are fetched after the message has been downloaded. A message already
                // marked Seen was handled by an earlier call and is skipped.
                var flags = inbox.Fetch(new List<int> { i }, MessageSummaryItems.Flags);

                if (flags.Any(f => f.Flags.Value.HasFlag(MessageFlags.Seen)))
                {
                    continue;
                }

                // The key lookup runs only when no id was passed, and at most once because the
                // result is stored back; if it fails, the whole call returns null.
                distributorId ??= Dalnetix.TOrder.Service.Contract.ET.Distributors.ET.FindByKey("PROMEDICA")?.Id;

                if (!distributorId.HasValue)
                {
                    Log.Warning("Missing distributor with key PROMEDICA");
                    return null;
                }
                
                Log.Information("Processing message {Id} from {Date}", message.MessageId, message.Date);
                // Records where this message's rows start, so a failure can remove just those
                // rows.
                var countBefore = results.Count;
                try
                {
                    using var tempStream = new MemoryStream();
                    using var engine = new ExcelEngine();

                    attachment.Content.DecodeTo(tempStream);
                    tempStream.Seek(0, SeekOrigin.Begin);

                    var workbook = engine.Excel.Workbooks.Open(tempStream);
                    // Reads the first three columns of the first worksheet over all its rows and
                    // takes row 1 as column names, which the row lookups below rely on.
                    var data = workbook.Worksheets[0].ExportDataTable(1, 1, workbook.Worksheets[0].Rows.Length, 3, ExcelExportDataTableOptions.ColumnNames);
                    var messageDate = message.Date.Date;
                    // Rows are stamped with the start of the day after the message date, converted
                    // to UTC: a message sent at any time on the 10th gives midnight of the 11th
                    // before conversion.
                    var dateToUtc = messageDate.AddDays(1).ToUtc();
                    
                    foreach (DataRow row in data.Rows)
                    {
                        var quantity = Convert.ToInt32(row["Množství"]);
                        if (quantity == 0)
                        {
                            continue;
                        }

                        // Strips the quotes, then the leading zeros, then everything from the
                        // first underscore: "'0001234_A'" becomes "1234".
                        var productCode = ((string)row["Skl. karta"]).Trim('\'').TrimStart('0').Split('_')[0];
                        // Case-insensitive suffix match on SUKL first, and on EAN only when no
                        // SUKL matches. The first hit wins, so products whose codes end in the
                        // same digits resolve to whichever comes first.
                        var product = Dalnetix.Product.Service.Contract.ET.Products.ET.FirstOrDefault(c => c.Sukl?.EndsWith(productCode, StringComparison.OrdinalIgnoreCase) ?? false) ?? 
                                      Dalnetix.Product.Service.Contract.ET.Products.ET.FirstOrDefault(c => c.Ean?.EndsWith(productCode, StringComparison.OrdinalIgnoreCase) ?? false);
                        
                        if (product is null)
                        {
                            Log.Warning("Unable to find product with code {Code}", productCode);
                            continue;
                        }
                        
                        results.Add(new StockInfoDto
                        {
                            Date = dateToUtc,
                            DistributorId = distributorId.Value,
                            ProductId = product.Id,
                            Stock = quantity
                        });
                    }

                    // The count logged is the running total across messages, not this message's
                    // rows.
                    Log.Information("Successfully processed email {Id}, {Count} rows in total", message.MessageId, results.Count);
                    // Seen is set only after the whole sheet parses, so a message that fails stays
                    // unread and is tried again on the next call.
                    inbox.AddFlags(i, MessageFlags.Seen, true);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Unable to process message {Id}", message.MessageId);
                    // Drops the rows this message added, so a partly parsed sheet contributes
                    // nothing.
                    results.RemoveRange(countBefore, results.Count - countBefore);
                    continue;
                }
            }

            if (results.Count == 0)
            {
                return results;
            }
            
            // Only the newest stamped date survives: with messages from the 9th and the 10th, the
            // rows from the 9th are dropped.
            var lastDate = results.Max(s => s.Date);
            results.RemoveAll(s => s.Date != lastDate);

            // Rows for the same product from several messages on that date are summed, so 5 and 3
            // become one entry of 8.
            var sorted = results.GroupBy(s => s.ProductId).Select(g =>
                new StockInfoDto
                {
                    DistributorId = distributorId.Value,
                    Date = lastDate, 
                    ProductId = g.Key, 
                    Stock = g.Sum(x => x.Stock)
                }).ToList();
            
            Log.Information("Get {Count} stocks for {Date}", sorted.Count, lastDate);
            return sorted;
        }
    }
}
