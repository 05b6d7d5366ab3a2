/*
 * Parses a fixed-width text order message into a FedMessage of FedOrder objects, each holding
 * FedItem lines. FedMessage.Create reads the header from the first line. ParseOrderLines then
 * continues on the same enumerator: it opens an order on a header record, adds items to it and
 * closes it on a footer. SplitLine cuts every record into fields using a width table. Structural
 * errors throw ProtocolViolationException, while footer count mismatches are only recorded on the
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using System.Net;
using System.Globalization;

namespace Welvolor.Fedicom
{
    public class FedItem
    {
        internal const string LinePrefix = "20";
        internal const string BonusPrefix = "30";

        public string ProductCode { get; private set; }
        public int Amount { get; private set; }

        internal static FedItem Create(string line)
        {
            // Widths are the record code, a 13-character product code, a 4-digit amount and two
            // further 4-character fields that are not read.
            var lineLengths = new[] { LinePrefix.Length, 13, 4, 4, 4 };
            var parts = FedMessage.SplitLine(line, lineLengths);
            var productCode = parts[1].TrimStart('0');
            // After leading zeros are removed, a code of 10 characters or fewer also loses its
            // last character, while longer ones stay whole: "0000008470001" becomes "8470001" and
            // then "847000".
            productCode = productCode.Length > 10 ? productCode : productCode[..^1];
            int amount = int.Parse(parts[2]);
            return new FedItem { Amount = amount, ProductCode = productCode };
        }
    }

    public class FedMessage
    {
        private const string MessagePrefix = "0101";
        private const string MessagePrefixV2 = "0102";
        public const string LastLine = "0199";
        private const string LinePrefix = "10";
        public const string HeaderTimestampFormat = "yyyyMMddHHmmss";
        private const string HeaderDateOnlyFormat = "yyyyMMdd";

        public DateTime Date { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public List<FedOrder> Orders { get; } = [];

        /// <summary>
        /// The header must be read before ParseOrderLines because both use the same enumerator
        /// position. An empty sequence, a bad prefix or an unreadable timestamp throws before any
        /// order line is read.
        /// </summary>
        public static FedMessage Create(IEnumerable<string> lines)
        {
            using var e = lines.GetEnumerator();
            if (!e.MoveNext())
            {
                throw new ProtocolViolationException("Falta la cabecera");
            }
            var (ok, parts) = ValidatePrefix(e);
            if (!ok)
            {
                throw new ProtocolViolationException("Cabecera de pedido no valida.");
            }
            var (okValidTimestamp, date) = ValidateTimestamp(parts);
            if (!okValidTimestamp)
            {
                throw new ProtocolViolationException("La fecha y hora de cabecera del pedido no es válida.");
            }
            // Credentials are set only when SplitLine returned all four header fields. That needs
            // a header of at least 34 characters (4 + 14 + 16); shorter headers leave both null.
            var message = new FedMessage
            {
                Date = date,
                Username = parts.Count > 3 ? parts[2] : null,
                Password = parts.Count > 3 ? parts[3] : null
            };
            // Orders join the message as their footers arrive. The return value is an order left
            // open at the end of input, or null.
            var lastOrder = ParseOrderLines(e, message);
            ValidateLastLine(lastOrder);
            return message;
        }

        private static (bool ok, List<string> parts) ValidatePrefix(IEnumerator<string> e)
        {
            var messageHeaderLineLengths = new[] { MessagePrefix.Length, 14, 16, 8 };
            var parts = FedMessage.SplitLine(e.Current, messageHeaderLineLengths);
            // Fewer than two parts happens only for a header under 4 characters, so
            // ValidateTimestamp can always read index 1.
            if (parts.Count < 2)
            {
                return (false, parts);
            }
            if (!new[] { MessagePrefix, MessagePrefixV2 }.Contains(parts[0]))
            {
                return (false, parts);
            }
            return (true, parts);
        }

        private static (bool ok, DateTime date) ValidateTimestamp(List<string> parts)
        {
            // Accepts a 14-digit timestamp or an 8-digit date, which yields midnight, in the
            // invariant culture.
            if (!DateTime.TryParseExact(
                parts[1],
                [HeaderTimestampFormat, HeaderDateOnlyFormat],
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out var date))
            {
                return (false, date);
            }
            return (true, date);
        }

        private static FedOrder ParseOrderLines(IEnumerator<string> e, FedMessage message)
        {
            int lineIndex = 1;
            FedOrder order = null;
            while (e.MoveNext())
            {
                var line = e.Current;
                lineIndex++;
                // The end marker is skipped wherever it appears instead of ending the loop, so
                // lines after it are still parsed.
                if (line == LastLine)
                {
                    continue;
                }
                // At least 5 characters leave 3 after the outer prefix is cut, so the 2-character
                // record code can be sliced.
                if (line.Length < 5)
                {
                    throw new ProtocolViolationException($"Longitud {line.Length} de línea de pedido no valida {lineIndex}");
                }
                if (!line.StartsWith(LinePrefix))
                {
                    throw new ProtocolViolationException($"Esperando línea de pedido: {lineIndex}");
                }
                line = line[LinePrefix.Length..];
                var linePrefix = line[..LinePrefix.Length];
                switch (linePrefix)
                {
                    // FedMessage.LinePrefix equals FedOrder.HeaderPrefix, so this case matches
                    // order headers. It only rejects a header while another order is open; the
                    // order itself is created after the switch.
                    case FedMessage.LinePrefix:
                        {
                            if (order != null)
                            {
                                throw new ProtocolViolationException($"Encabezado de pedido recibido en la línea {lineIndex}, pero el pedido anterior no se terminó correctamente.");
                            }
                            break; // handled after the switch
                        }
                    case FedItem.LinePrefix:
                    case FedItem.BonusPrefix:
                        {
                            // Item and bonus records need an open order, and both count toward the
                            // footer totals.
                            if (order == null)
                            {
                                throw new ProtocolViolationException($"Encabezado de pedido recibido en la línea {lineIndex}, pero falta la cabecera de pedido.");
                            }
                            order.Items.Add(FedItem.Create(line));
                            continue;
                        }
                    case FedOrder.FooterPrefix:
                        {
                            // A footer needs at least one item. ValidateFooter records count
                            // mismatches without throwing, and only then is the order added to the
                            // message.
                            if (order == null || !order.Items.Any())
                            {
                                throw new ProtocolViolationException($"Se recibió el elemento de pedido en la línea {lineIndex}, pero el pedido no tiene productos.");
                            }
                            order.ValidateFooter(line);
                            message.Orders.Add(order);
                            order = null;
                            continue;
                        }
                    default:
                        throw new ProtocolViolationException($"Prefijo {lineIndex} de línea de pedido no válido {linePrefix}");
                }
                // FedOrder.HeaderPrefix case
                order = FedOrder.Create(line, message.Date);
            }
            return order;
        }

        private static void ValidateLastLine(FedOrder order)
        {
            if (order != null)
            {
                throw new ProtocolViolationException("El último pedido no se terminó correctamente.");
            }
        }

        /// <summary>
        /// Cuts a line into trimmed fixed-width fields. If a width runs past the end, the untrimmed
        /// rest is added as the last part and splitting stops, so callers can get fewer parts than
        /// widths. Example: "50000300000812" with widths 2, 4, 6, 6 gives "50", "0003", "000008"
        /// and "12".
        /// </summary>
        internal static List<string> SplitLine(string line, params int[] partsLength)
        {
            var parts = new List<string>();
            int startIndex = 0;
            for (int i = 0; i < partsLength.Length; i++)
            {
                if ((startIndex + partsLength[i]) > line.Length)
                {
                    parts.Add(line[startIndex..]);
                    return parts;
                }
                else
                {
                    parts.Add(line.Substring(startIndex, partsLength[i]).Trim());
                }
                startIndex += partsLength[i];
            }
            return parts;
        }
    }

    public class FedOrder
    {
        internal const string HeaderPrefix = "10";
        internal const string FooterPrefix = "50";
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<FedOrder>();

        public DateTime Date { get; private set; }
        public string Nif { get; private set; }
        public string OrderNumber { get; private set; }
        public string DistributorCode { get; private set; }
        public string PharmacySoftware { get; private set; }
        public OrderErrors OrderErrors { get; private set; }

        public List<FedItem> Items { get; } = [];
        public List<string> Errors { get; } = [];

        internal static FedOrder Create(string line, DateTime headerDate)
        {
            // Parts 1 to 4 become the identifiers, and part 11, a 10-character field at offset 58,
            // holds the order date; the other fields are not read.
            var lineLengths = new[] { 2, 16, 10, 6, 6, 1, 3, 3, 4, 3, 4, 10, 2 };
            var parts = FedMessage.SplitLine(line, lineLengths);
            var order = new FedOrder
            {
                Nif = parts[1],
                OrderNumber = parts[2],
                DistributorCode = parts[3],
                PharmacySoftware = parts[4]
            };
            if (string.IsNullOrEmpty(parts[11]) || parts[11] == "00000000")
            {
                order.Date = headerDate;
            }
            else
            {
                {
                    // Only an 8-digit yyyyMMdd value parses. Anything else also falls back to the
                    // header date and logs a warning instead of throwing.
                    if (!DateTime.TryParseExact(parts[11], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        order.Date = headerDate;
                        string message = "No se puede analizar '" + parts[11] + "', usando la hora y día actual";
                        Log.Warning(message);
                    }
                    else
                    {
                        order.Date = date;
                    }
                }
            }
            return order;
        }

        internal void ValidateFooter(string line)
        {
            var lineLengths = new[] { 2, 4, 6, 6 };
            var parts = FedMessage.SplitLine(line, lineLengths);
            // A non-numeric count makes int.Parse throw, which, unlike a mismatch, aborts the
            // whole message.
            var itemCount = int.Parse(parts[1]);
            if (itemCount != Items.Count)
            {
                Errors.Add("El número de líneas es invalido.");
                OrderErrors |= OrderErrors.Totals;
            }
            // itemCount is reused for the declared total of all amounts. Example: items with
            // amounts 2, 5 and 1 need a footer declaring 0003 lines and 000008 units; declaring
            // 000009 adds an error and sets Totals.
            itemCount = int.Parse(parts[2]);
            int totalAmount = Items.Sum(i => i.Amount);
            if (itemCount != totalAmount)
            {
                Log.Error("Expecting {0} pieces, parsed {1}", itemCount, totalAmount);
                // Because the flag is OR-ed in, two mismatches still set Totals once while Errors
                // gets two messages.
                OrderErrors |= OrderErrors.Totals;
                Errors.Add("El número de productos solicitado es invalido.");
            }
        }
    }
}
