/*
 * Builds and reads the pipe-delimited text files exchanged with a distributor portal for transfer
 * orders. Serialize writes an outgoing order as one header record "7" followed by one record "3"
 * per product. Received .def defect files and .dod delivery notes are parsed back into OrderResult
 * objects, whose item results carry the missing regular and free amounts. Both parsers find the
 * order through CreateOrderResult, which searches the supplied list first and then the order
 * service. They match lines to order items by zero-normalised PDK code and split any shortfall
 * through the overridable DistributeCancelledPieces. CheckStatus first settles orders whose defect
 * files already sit in ArchiveDir, and ParseResponseFile archives every accepted file before
 * dispatching on its extension.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Welvolor.Notification;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using MimeKit;
using Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios;
using Serilog;

// ReSharper disable HeuristicUnreachableCode
#pragma warning disable 162
#pragma warning disable 429
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    // ReSharper disable VirtualMemberNeverOverriden.Global

    /// <summary>
    /// Most widely used CZ portal. Export format is .def. Input format is .def/.dod (defect/delivery confirmation)
    /// Dependent of completness cancelled amounts are either confirmed defect on delivery confirmation, or wiped as 'not relevant' on delivery confirmation
    /// </summary>
    public abstract class PdkBridge : CzechBaseProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PdkBridge>();

        /// <summary>
        /// Code page 852 encoding that DeserializeFile uses to turn received bytes into text; it is
        /// protected, so derived providers share it.
        /// </summary>
        protected static readonly Encoding Enc = Encoding.GetEncoding(852);

        /// <summary>
        /// Used only by the fallback order search in CreateOrderResult, which takes the first
        /// returned order.
        /// </summary>
        private static readonly PagingInfoDto Paging = new PagingInfoDto(0, 1);

        /// <summary>
        /// Orders the fallback search by Changedate, newest first, before CreateOrderResult takes
        /// the first result.
        /// </summary>
        private static readonly SortingInfoDto Sorting = new SortingInfoDto("Changedate", SortDirection.Descending);

        protected string Url { get; set; }

        /// <summary>
        /// Serialize writes this value into the header field that follows the "0"/"5" discount
        /// flag.
        /// </summary>
        protected string TransferCompany { get; set; }

        /// <summary>
        /// When true, Serialize marks every header as "TEST", not only the ones for orders with an
        /// empty Id.
        /// </summary>
        protected bool IsTest { get; set; }

        /// <summary>
        /// An empty or null value turns off both the archive lookup in ProcessArchiveDir and the
        /// copy made by ArchiveFile.
        /// </summary>
        protected virtual string ArchiveDir { get; set; }

        /// <summary>
        /// Orders settled from archived defect files are removed from the list first, so the portal
        /// round trip through Send runs only if some orders are still unresolved.
        /// </summary>
        public override void CheckStatus(List<TransferOrderDto> orders)
        {
            ProcessArchiveDir(orders);

            if (!orders.Any())
                return;

            var results = Send(null);
            if (results != null)
                HandleResults(results);
        }

        /// <summary>
        /// Resolves each order that has a matching "&lt;DistributorOrderNumber&gt;.def" anywhere
        /// under ArchiveDir and removes it from the caller's list, which CheckStatus depends on.
        /// </summary>
        protected void ProcessArchiveDir(List<TransferOrderDto> orders)
        {
            if (string.IsNullOrEmpty(ArchiveDir))
                return;
            // The index advances only when an order stays in the list, because RemoveAt shifts the
            // next order into position i.
            for (int i = 0; i < orders.Count;)
            {
                var order = orders[i];
                try
                {
                    // The search is recursive, so a defect filed in any subfolder of the archive
                    // counts.
                    var files = Directory.GetFiles(ArchiveDir, order.DistributorOrderNumber + ".def", SearchOption.AllDirectories);
                    if (!files.Any())
                    {
                        i++;
                        continue;
                    }
                    // When several files match, only the first path returned is parsed; the others
                    // are only logged.
                    if (files.Length > 1)
                        Log.Warning("Multiple defects for single order: {0}", string.Join(Environment.NewLine, files));

                    var content = File.ReadAllText(files[0]);
                    var result = ParseResponseFile(files[0], content, new List<TransferOrderDto> { order });
                    HandleResult(result);
                    // Removal happens only after the result is handled, so an order whose parsing
                    // throws stays in the list for the later Send.
                    orders.RemoveAt(i);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, exc.Message);
                    // A failure marks the order as failed but keeps it in the list, and the loop
                    // moves on to the next order.
                    OrderHandler.PerformAction(order, ExportAction.FailedOrder, exc.Message);
                    i++;
                }
            }
        }

        /// <summary>
        /// Parses .def and .dod file
        /// </summary>
        protected OrderResult ParseResponseFile(string filename, string content, List<TransferOrderDto> orders)
        {
            // Uppercasing makes the extension check case-insensitive, so "x.def" and "X.DEF" are
            // treated the same.
            string ext = Path.GetExtension(filename).ToUpperInvariant();
            // Files with any other extension are neither archived nor parsed, and the caller gets
            // null.
            if (!new[] { ".DEF", ".DOD", ".ZPR", ".TXT" }.Contains(ext))
            {
                Log.Information("Received {File} was ignored, because of its type", filename);
                return null;
            }

            Log.ForContext("Content", content).Verbose("PdkBridge recieved {File}", filename);
            // Every accepted file is archived before parsing, so a file that later fails to parse
            // is still kept.
            ArchiveFile(filename, content);
            // .ZPR and .TXT files are only logged and yield a null result.
            if (ext is ".ZPR" or ".TXT")
            {
                Log.Information("Received {File} containing {Message}", filename, content);
            }
            else if (ext == ".DOD")
            {
                Log.Information("Received {File} containing {Message}", filename, content);
                // Experimental DOD processing
                try
                {
                    // A delivery note never produces a returned result; it can only trigger the
                    // notification email when items are missing. Any exception is logged and
                    // swallowed, so the caller still gets null.
                    var order2 = DeserializeDodak(content, orders);
                    if (order2.Items.Any())
                        NotifyIncompleteDodak(order2, Path.GetFileNameWithoutExtension(filename));
                    else
                        Log.Information("Dodak for {OrderNo} is complete", order2.Order?.DistributorOrderNumber);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "Experimental dodak processing failed");
                }
            }
            else
            {
                // Only .DEF content produces a non-null OrderResult from this method.
                return DeserializeDefect(content, orders);
            }
            return null;
        }

        private void ArchiveFile(string filename, string content)
        {
            // Save file to archive if specified
            if (string.IsNullOrEmpty(ArchiveDir))
                return;
            try
            {
                // If filename is already rooted, for example a path returned by ProcessArchiveDir,
                // Path.Combine returns it unchanged, and a file whose content is identical is not
                // rewritten.
                filename = Path.Combine(ArchiveDir, filename);
                if (File.Exists(filename))
                {
                    // A file with the same name and identical content is treated as already
                    // archived, so receiving the same file again creates no copy.
                    if (File.ReadAllText(filename) == content)
                        return;

                    Log.Warning("Archived {File} already exists, renaming", filename);
                    // A different content under the same name gets a timestamp suffix, for example
                    // "A.def.202401011230450000", so the earlier file is kept.
                    filename += $".{DateTime.Now:yyyyMMddHHmmssffff}";
                }
                File.WriteAllText(filename, content);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Can't save file " + filename);
            }
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest as a 32-character lowercase hexadecimal string.
        /// </summary>
        protected static string ComputeMD5Hash(byte[] data)
        {
            var md5 = new MD5CryptoServiceProvider();
            byte[] md5Bytes;
            using (var stm = new MemoryStream(data, false))
            {
                md5Bytes = md5.ComputeHash(stm);
            }
            var sb = new StringBuilder();
            for (var i = 0; i < md5Bytes.Length; i++)
                sb.Append(md5Bytes[i].ToString("x2").ToLower());
            return sb.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Builds and sends a Czech-language email that lists, for each missing item, how many
        /// pieces were delivered out of how many were ordered.
        /// </summary>
        private void NotifyIncompleteDodak(OrderResult result, string dodakNo)
        {
            var msg = new MimeMessage();
            msg.From.Add(MailboxAddress.Parse(@"noreply@support.vendor.example"));
            msg.Bcc.Add(MailboxAddress.Parse(@"order.monitor1@vendor.example"));
            msg.Bcc.Add(MailboxAddress.Parse(@"order.monitor2@vendor.example"));
            // A missing OwnerEmail is looked up from the owner's user record and written back onto
            // the order object.
            if (string.IsNullOrEmpty(result.Order.OwnerEmail))
            {
                var user = new UserVO(result.Order.Owner);
                if (UserDO.Instance.find(user))
                    result.Order.OwnerEmail = user.Email;
            }
            // An owner address that cannot be parsed is only logged, and the message still goes to
            // the Bcc recipients.
            if (!string.IsNullOrEmpty(result.Order.OwnerEmail))
            {
                try
                {
                    msg.To.Add(MailboxAddress.Parse(result.Order.OwnerEmail));
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "User {UserId} has invalid {Email}", result.Order.Owner, result.Order.OwnerEmail);
                }
            }

            msg.Subject = @"Objednávka AH č. " + result.Order.DistributorOrderNumber + " přes CRM vyžaduje pozornost";
            var bldr = new StringBuilder($@"Dobrý den,
k objednávce {result.Order.DistributorOrderNumber} přes distributora Alliance-Healthcare jsme obdrželi nekompletní dodací list č. {dodakNo}.
Seznam nekompletních produktů:");
            foreach (var item in result.Items)
            {
                // Items are matched by Product.Id; an item not found on the order counts as zero
                // ordered pieces.
                var orderedItem = result.Order.Items.FirstOrDefault(i => i.Product.Id == item.Product.Id);
                var orderAmount = orderedItem == null ? decimal.Zero : orderedItem.Amount + orderedItem.FreePieces;
                // For example, 10 ordered plus 2 free pieces with MissingAmount 3 and
                // MissingFreeAmount 2 gives "Dodáno 7 z objednaných 12".
                var deliveredAmount = orderAmount - item.MissingAmount - item.MissingFreeAmount;
                bldr.AppendLine($@"{item.Product.Name}: Dodáno {deliveredAmount} z objednaných {orderAmount} ks");
            }
            bldr.Append(@"
Pokud do druhého dne nedorazí zbytek produktů z jiného skladu na jiném dodacím listu, zkontrolujte prosím pečlivě, zda byla objednávka vykryta kompletně, příp. situaci dořešte.

Váš Brightline Team

Pozn: Jedná se o pilotní provoz této kontroly");
            var build = new BodyBuilder { TextBody = bldr.ToString() };
            msg.Body = build.ToMessageBody();
            Locator.Get<MailSender>().SendEmail(msg);
        }

        protected virtual string GetNextOrderNumber(Guid  distributorId, Guid orderId)
        {
            return OrderService.GetNextDistributorOrderNumber(distributorId, orderId, null);
        }

        /// <summary>
        /// Serialize order - send .def
        /// </summary>
        protected string Serialize(TransferOrderDto order, string transferRep = null, string institutionCode = null, bool keepOrderNumber = false)
        {
            var output = new StringBuilder();
            // A new distributor number is assigned unless keepOrderNumber is set and a number
            // already exists. An order with an empty Id gets a timestamp-based number and is
            // marked TEST.
            if (!keepOrderNumber || string.IsNullOrEmpty(order.DistributorOrderNumber))
                order.DistributorOrderNumber = order.Id == Guid.Empty ? GetRandomStockOrderNumber() : GetNextOrderNumber(order.DistributorId ?? Guid.Empty, order.Id);
            // The shipping date is clamped first to today and then to the order date. For example,
            // shipping yesterday with an order date of tomorrow ends up as tomorrow.
            if (order.ShippingDate < DateTime.Today)
                order.ShippingDate = DateTime.Today;
            if (order.ShippingDate < order.Date)
                order.ShippingDate = order.Date;

            var rep = transferRep ?? order.OwnerName;
            // The representative name is cut to 16 characters before it is written into the
            // header.
            if (rep.Length > 16)
                rep = rep.Substring(0, 16);
            var code = GetDiscountCode(order);
            // The header has fields 0 to 13. Field 2 is the institution code, padded to 6 digits
            // ("1234" becomes "001234"), and field 4 is the order number, which DeserializeDefect
            // reads back from the same position. Field 9 is "5" when a discount code exists and
            // "0" otherwise, and field 12 holds that code.
            output.AppendFormat(@"7||{0}|{1}|{2}|{3:yyyyMMdd}|{4}|{5:yyyyMMdd}||{6}|{7}|{8}|{9}|",
                institutionCode ?? order.DistribInstCode.PadLeft(6, '0'),"",  order.DistributorOrderNumber, order.Date,
                IsTest || order.Id == Guid.Empty ? "TEST" : "", order.ShippingDate, code == null ? "0" : "5",
                TransferCompany, rep, code ?? "");
            output.Append("\r\n");
            // The discount code decides whether free pieces are added to the ordered amount on
            // each product line.
            var includeFreePieces = IncludeFreePieces(code);
            foreach (var item in order.Items)
            {
                // One product without a PDK code rejects the whole order, because the exception
                // stops serialization before anything is returned.
                if (string.IsNullOrWhiteSpace(item.Product.Ean))
                    throw new ProviderException($"Produkt {item.Product.Name} nemá vyplněn PDK kód, objednávka zamítnuta");
                // PDK codes are normalised to 7 digits, for example "000012345" becomes "0012345".
                // The parsers apply the same normalisation when they match returned lines.
                output.AppendFormat(@"3|{0}|{1}|", item.Product.Ean.TrimStart('0').PadLeft(7, '0'), item.Amount + (includeFreePieces ? item.FreePieces : decimal.Zero));
                output.Append("\r\n");
            }
            var result = output.ToString();
            Log.ForContext("Data", result).Verbose("{Name}: Serialized order no: {OrderNo} id: {Id}", Name, order.DistributorOrderNumber, order.Id);
            return result;
        }

        /// <summary>
        /// Produces a 12-character Base64 form of the current tick count, with '/' replaced by '$'.
        /// </summary>
        private static string GetRandomStockOrderNumber()
        {
            // The 1 ms pause lowers the chance that two calls in a row read the same tick value
            // and produce the same number.
            Thread.Sleep(1);
            return Convert.ToBase64String(BitConverter.GetBytes(DateTime.Now.Ticks)).Replace('/', '$');
        }

        // ReSharper disable once UnusedMember.Global
        protected static string DeserializeFile(byte[] data)
        {
            return Enc.GetString(data);
        }

        protected OrderResult DeserializeDefect(string content, List<TransferOrderDto> orders)
        {
            // Splitting on both CR and LF and dropping empty entries accepts CRLF, LF or CR line
            // endings.
            var lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                Log.Warning("{Name}: Empty defect file received, ignoring it", Name);
                return null;
            }
            // The header must have at least 14 '|' fields: index 4 holds the order number, 7 the
            // status and 13 the action id.
            var header = lines[0].Split('|');
            var orderNo = header[4];
            Log.Information("Defect for {OrderNo} received", orderNo);
            var result = CreateOrderResult(orderNo, orders);
            // Any status other than Closed means the order could not be resolved, and that result
            // is returned as it is.
            if (result.Status != OrderResultStatus.Closed)
                return result;
            // Ignore check of deliver date, because it often doesn't fit
            var status = header[7];
            // An empty status or "001" means the order was accepted. Any other code fails the
            // whole order and skips all item lines.
            if (!string.IsNullOrEmpty(status) && status != "001")
            {
                result.Status = OrderResultStatus.Failed;
                result.Message += "\r\n" + status switch
                {
                    "002" => @"Zablokovaný odběratel",
                    "003" => @"Neznámý odběratel",
                    _ => @"Neznámý status: " + status
                };
                return result;
            }

            // Free pieces take part in the cancellation split only when the header carries a
            // non-empty action id that IncludeFreePieces accepts.
            var includeFreePieces = IncludeFreePiecesOnAkce(header[13]);

            var bldr = new StringBuilder();
            var inArchivDefect = false;
            for (int i = 1; i < lines.Length; i++)
            {
                // Every line after a "TEXT" line is collected as free text into the result message
                // instead of being read as an item.
                if (lines[i] == @"TEXT")
                    inArchivDefect = true;
                else if (inArchivDefect)
                    bldr.AppendLine(lines[i]);
                else
                {
                    // All other defect are product items
                    header = lines[i].Split('|');
                    // An item line with no error code in field 3 is logged and skipped.
                    if (string.IsNullOrEmpty(header[3]))
                        Log.Warning("{0}: There was no defekt for line {1}: '{2}' at order no: '{3}'", Name, i, lines[i], orderNo);
                    else
                    {
                        // A record type other than "3" only adds a note; the line is still matched
                        // as a product.
                        if (header[0] != "3")
                        {
                            bldr.AppendFormat(@"Očekáván PDK kód produktu, obdržen kód typu {0}", header[0]).AppendLine();
                        }
                        var pdk = header[1];
                        // Items are matched by the PDK code normalised to the same zero padding
                        // used when sending.
                        var item = result.Order.Items.FirstOrDefault(p => p.Product.Ean?.TrimStart('0').PadLeft(7, '0') == pdk.TrimStart('0').PadLeft(7, '0'));
                        if (item == null)
                        {
                            bldr.AppendFormat("Neznámý PDK kód produktu: '{0}'", pdk).AppendLine();
                        }
                        else
                        {
                            // The cancelled quantity is parsed as an invariant-culture double and
                            // truncated, so "2.0" becomes 2.
                            var itemResult = DistributeCancelledPieces(item, (int)Convert.ToDouble(header[2], CultureInfo.InvariantCulture), includeFreePieces);
                            itemResult.Status = ProductResultStatus(header[3]);
                            var message = header[4];
                            // When the portal sends no message text, a text looked up from the
                            // error code is used; an unknown code leaves it empty.
                            if (string.IsNullOrEmpty(message))
                                message = ProductErrorMessage(header[3]);
                            itemResult.Message = $"Nepotvrzené množství {itemResult.MissingAmount + itemResult.MissingFreeAmount} z důvodu: {message}";
                            result.Items.Add(itemResult);
                        }
                    }
                }
            }

            result.Message = bldr.ToString();
            return result;
        }

        /// <summary>
        /// Make wiped item: 
        /// Priority for cutting amount is: 1. FreePieces, 2. AKCE, 3. Amount
        /// </summary>
        protected virtual ItemResult DistributeCancelledPieces(TransferOrderItemDto original, int cancelledAmount, bool includeFreePieces)
        {
            // Every result is created as Failed and carries the same Product reference as the
            // order item.
            var item = new ItemResult
            {
                Product = original.Product,
                Status = ItemResultStatus.Failed
            };
            if (includeFreePieces)
            {
                // For example, with 2 free pieces, cancelling 5 gives MissingFreeAmount 2 and
                // MissingAmount 3, and cancelling 1 gives MissingFreeAmount 1 and MissingAmount 0.
                item.MissingAmount = (int)Math.Max(decimal.Zero, cancelledAmount - original.FreePieces);
                item.MissingFreeAmount = (int)Math.Min(original.FreePieces, cancelledAmount);
            }
            else
            {
                // Without free pieces, the regular shortfall is capped at the ordered amount, and
                // all free pieces are always reported as missing.
                item.MissingAmount = (int)Math.Min(cancelledAmount, original.Amount);
                item.MissingFreeAmount = (int)original.FreePieces;
            }
            return item;
        }

        // ReSharper disable once FlagArgument
        private ItemResultStatus ProductResultStatus(string errorCode)
        {
            return new[] { @"006", @"007", @"012" }.Contains(errorCode) ? ItemResultStatus.Failed : ItemResultStatus.Failed;
        }

        /// <summary>
        /// Maps a three-digit portal error code to a Czech message; an unknown code is logged and
        /// yields an empty string.
        /// </summary>
        private string ProductErrorMessage(string errorCode)
        {
            switch (errorCode)
            {
                case @"001": return @"Vadné číslo odběratele";
                case @"002": return @"Tento odběratel je blokován";
                case @"003": return @"Tento výrobek neexistuje";
                case @"004": return @"Tento výrobek není v prodejním skladě zaveden";
                case @"005": return @"Tento výrobek je pro prodej blokován";
                case @"006": return @"Tento výrobek není k dispozici";
                case @"007": return @"Tento výrobek není na skladě v dostatečném množství";
                case @"008": return @"Nebylo přiřazeno číslo defektu";
                case @"009": return @"Není k dispozici na této pobočce - objednejte na jiné pobočce";
                case @"010": return @"Není k dispozici - objednejte v centrálním skladu";
                case @"011": return @"Výrobek byl vyřazen z registrace";
                case @"012": return @"Krátkodobý výpadek dodávek";
                case @"013": return @"Dlouhodobý výpadek dodávek";
                case @"015": return @"Není v číselníku PDK";
                case @"016": return @"Položku nelze určit z důvodů duplicity objednacího kódu";
                case @"017": return @"Nekorektní množství";
                case @"020": return @"Neplatný druh objednávky";
                case @"021": return @"Neplatný kód transferové akce";
                case @"022": return @"Neplatný kód zadavatele transferové objednávky";
                case @"061": return @"Tento výrobek dodavatel nevyrábí";
                case @"062": return @"Tento výrobek je výběhový / doprodej";
                case @"063": return @"Tento výrobek je na zakázku - objednávku uplatněte telefonicky";
                case @"064": return @"Tento výrobek je privátní sortiment";
                case @"099": return @"Tento výrobek má nový kód";
                case @"100": return @"Nabídka náhradního přípravku";
                default:
                    Log.Warning("{0}: Unknown product error code: {1}", Name, errorCode);
                    return string.Empty;
            }
        }

        /// <summary>
        /// Pairs a matched order item with the quantity delivered on one delivery note line.
        /// Several lines for the same item are added up later.
        /// </summary>
        private class DodakItem
        {
            public TransferOrderItemDto Item { get; set; }

            public int Amount { get; set; }
        }

        protected OrderResult DeserializeDodak(string content, List<TransferOrderDto> orders)
        {
            var lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
                throw new FormatException(@"Dodak is empty");
            var header = lines[0].Split('|');
            // Header field 2 holds the order number, so a header with fewer than 3 fields is
            // rejected.
            if (header.Length < 3)
                throw new FormatException($@"Dodak header has {header.Length} fields, expected at least 3");
            var orderNo = header[2];
            // Impor of IdAkce from 19th field on dodak header
            var idAkce = header.Length > 18 ? header[18] : null;
            Log.Information("Dodak for {OrderNo} recieved", orderNo);
            var result = CreateOrderResult(orderNo, orders);
            // Any status other than Closed means the order could not be resolved, and that result
            // is returned without reading the item lines.
            if (result.Status != OrderResultStatus.Closed)
                return result;
            var bldr = new StringBuilder();
            // Item lines use field 0 for the PDK code and field 1 for the delivered quantity.
            var myItems = new List<DodakItem>();
            for (int i = 1; i < lines.Length; i++)
            {
                // All other defect are product items
                var itemHeader = lines[i].Split('|');
                var pdk = itemHeader[0];
                var item = result.Order.Items.FirstOrDefault(p => p.Product.Ean?.TrimStart('0').PadLeft(7, '0') == pdk.TrimStart('0').PadLeft(7, '0'));
                if (item == null)
                {
                    bldr.AppendFormat("Neznámý PDK kód produktu: '{0}'", pdk).AppendLine();
                }
                else
                {
                    // The quantity is parsed as an invariant-culture double and truncated to a
                    // whole number.
                    var amount = (int)Convert.ToDouble(itemHeader[1], CultureInfo.InvariantCulture);
                    myItems.Add(new DodakItem { Item = item, Amount = amount });
                }
            }

            var includeFreePieces = IncludeFreePiecesOnAkce(idAkce);
            // Add missing items
            foreach (var orderItem in result.Order.Items)
            {
                // Items are compared by reference, so only lines matched to this exact order item
                // add to its delivered total.
                var deliveredAmount = myItems.Where(i => i.Item == orderItem).Sum(i => i.Amount);
                var missingAmount = orderItem.Amount - deliveredAmount;
                // For example, 10 ordered plus 2 free and 7 delivered gives 5 missing when free
                // pieces count and 3 when they do not.
                if (includeFreePieces)
                    missingAmount += orderItem.FreePieces;
                // Only an exact zero difference skips the item; any other difference produces a
                // result line.
                if (missingAmount == decimal.Zero)
                    continue;
                // The delivered total is stored in the message, while the split between regular
                // and free pieces follows the same rules as for defect lines.
                var itemResult = DistributeCancelledPieces(orderItem, (int)missingAmount, includeFreePieces);
                itemResult.Status = ItemResultStatus.Failed;
                itemResult.Message = $@"Zavezeno pouze {deliveredAmount} ks";
                result.Items.Add(itemResult);
            }

            result.Message = bldr.ToString();
            return result;
        }

        private bool IncludeFreePiecesOnAkce(string idAkce)
        {
            // A null or empty action id returns false without calling IncludeFreePieces.
            return !string.IsNullOrEmpty(idAkce) && IncludeFreePieces(idAkce);
        }

        /// <summary>
        /// Status Closed here only means that the order was found, and the callers go on to parse
        /// items only in that case. A missing or unknown number returns status Unknown with a null
        /// order.
        /// </summary>
        private OrderResult CreateOrderResult(string orderNo, IReadOnlyCollection<TransferOrderDto> orders)
        {
            if (string.IsNullOrEmpty(orderNo))
            {
                Log.Error("Chybějící číslo objednávky: {OrderNo}", orderNo);
                return new OrderResult(null, OrderResultStatus.Unknown, @"Chybějící číslo objednávky");
            }
            TransferOrderDto order = null;
            // The supplied orders are searched first, so the service is queried only when the
            // number is not among them.
            if (orders != null)
                order = orders.FirstOrDefault(o => o.DistributorOrderNumber == orderNo);
            if (order == null)
                order = OrderService.SearchOrder(new TransferOrderSearchFilterDto { DistributorOrderNumber = orderNo, LoadItems = true }, Paging, Sorting).CurrentData.FirstOrDefault();
            if (order == null)
            {
                Log.Error("Neznámé číslo objednávky: {OrderNo}", orderNo);
                return new OrderResult(null, OrderResultStatus.Unknown, @"Neznámé číslo objednávky");
            }
            Log.Information("Returned {OrderId} for {orderNumber}", order?.Id, orderNo);
            return new OrderResult(order, OrderResultStatus.Closed);
        }
    }
}
