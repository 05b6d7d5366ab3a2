/*
 * Turns a Calnenix albarán PDF into delivery records on an existing transfer order. ParseFile
 * reads the PDF text line by line. From the first page it takes the date and the order reference,
 * and from every page it takes one regex match per product line, stopping at the totals marker.
 * ProcessFile finds the order by that reference and saves one delivery for each parsed line whose
 * product code maps to an order item. It adds each delivery to the amounts already delivered, then
 * sets the status of each item and of the order and saves the order.
 */
using System.Text.RegularExpressions;
using Welvolor.Notification;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Provider.JdeEs;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public class CalnenixAlbaranMailImport : BaseMailImport
{
    private readonly IManageOrderService _orderService;
    private readonly GenericOrderHandler _orderHandler;

    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<CalnenixAlbaranMailImport>();
    /// <summary>
    /// Passes the base class a fixed import label, the number 10 and the ".pdf" extension, together
    /// with the download folder and the addresses for failure notices.
    /// </summary>
    public CalnenixAlbaranMailImport(EmailConfiguration emailConfiguration, IManageOrderService orderService,
        GenericOrderHandler orderHandler, string downloadPath, string failureNotifyEmails)
        : base(emailConfiguration, 10, "Calnenix albarán", ".pdf", downloadPath, failureNotifyEmails)
    {
        _orderService = orderService;
        _orderHandler = orderHandler;
    }

    /// <summary>
    /// Returns null on every path, so the result of an import lies only in the saved deliveries and
    /// the saved order.
    /// </summary>
    protected override TransferOrderDto? ProcessFile(string filename)
    {
        var groups = ParseFile(filename, out var date, out var orderNo);

        if (orderNo == null)
        {
            Log.Warning("Unable to process {File} order referencia is missing", Path.GetFileName(filename));
            return null;
        }

        if (!groups.Any())
        {
            Log.Warning("Empty {File} for {OrderNo}, skipping", Path.GetFileName(filename), orderNo);
            return null;
        }

        // If several orders share the number, only the first one returned is updated.
        var order = _orderService.GetOrdersByOrderNumber(orderNo).FirstOrDefault();

        if (order == null)
        {
            Log.Warning("Recieved {OrderNo} was not found", orderNo);
            return null;
        }

        // Falls back to today when no first-page line parsed as a dd/MM/yyyy date.
        if (date == default)
        {
            date = DateTime.Today;
        }

        date = date.ToUtcDate();

        // Sums earlier deliveries of the delivery type per order item, so a second albarán for the
        // same order adds to the existing totals. If the service returns null, the totals start
        // from an empty dictionary.
        var prevDeliveries = _orderService.GetDeliveryForOrder(order.Id)?.Where(d => d.DeliveryType == FtpJde.TO_DELIVERY_TYPE_DELIVERY).GroupBy(d => d.ToValueId).ToDictionary(g => g.Key, g => g.Sum(x => x.Amount)) ?? new();
        Dictionary<Guid, int> deliveries = prevDeliveries;

        foreach (var group in groups)
        {
            var code = group["code"].Value;
            // The six-digit code captured from the line is compared with the product's Sukl value.
            var product = Products.ET.FirstOrDefault(p => p.Sukl == code);

            if (product == null)
            {
                Log.Warning("Unable to find product with {Code}", code);
                continue;
            }

            var toValue = order.Items.FirstOrDefault(i => i.Product == product);

            if (toValue == null)
            {
                Log.Warning("There is no ToValue for {Product} with {Code}", product.Name, code);
                continue;
            }

            var delivery = new TransferOrderDeliveryDto
            {
                ToValueId = toValue.Id,
                Date = date,
                IdNo1 = Path.GetFileNameWithoutExtension(filename),
                DeliveryType = FtpJde.TO_DELIVERY_TYPE_DELIVERY
            };
            delivery.Amount = int.Parse(group["quantity"].Value);
            delivery.Note = group["lote"].Value + " (" + group["expiry"].Value + ")";

            // Later totals use the Amount of the delivery the service returns.
            delivery = _orderService.SaveDelivery(delivery);

            deliveries.TryGetValue(toValue.Id, out var prev);
            // Example: 5 units already delivered plus 3 on this line gives 8, so an item ordered
            // at 8 becomes complete and one ordered at 10 stays incomplete.
            deliveries[toValue.Id] = prev + delivery.Amount;

            toValue.DeliveryStatusId = deliveries[toValue.Id] >= toValue.Amount ? FtpJde.TO_VALUE_DELIVERY_COMPL : FtpJde.TO_VALUE_DELIVERY_INCOMPL;
        }

        // An item with no delivery total at all keeps the whole order incomplete, even if it was
        // not on this albarán.
        order.DeliveryStatus = order.Items.All(i => deliveries.TryGetValue(i.Id, out var d) && i.Amount <= d) ? FtpJde.TO_INSTANCE_DELIVERY_COMPL : FtpJde.TO_INSTANCE_DELIVERY_INCOMPL;

        _orderHandler.SaveOrder(order);

        return null;
    }

    /// <summary>
    /// Unfortunately the albaran pdf isn't structured to have dynamic columns, so
    /// it's the easiest way to parse it line by line using regex
    /// </summary>
    private static List<GroupCollection> ParseFile(string filename, out DateTime date, out string? orderNo)
    {
        date = default;
        orderNo = null;
        using var stream = File.OpenRead(filename);
        using var doc = new PdfLoadedDocument(stream);

        // Only the first page is searched for the date and the "Su Referencia:" line.
        bool titlePage = true;
        // Set once a product line has matched on the current page, so later lines on that page
        // that don't match are logged as suspect.
        bool table = false;
        var result = new List<GroupCollection>();

        foreach (PdfLoadedPage page in doc.Pages)
        {
            page.ExtractText(out var pdfLines);
            var lines = pdfLines.TextLine.Select(x => x.Text);

            foreach (var line in lines)
            {
                // Reaching the totals marker ends parsing at once, and that is the normal exit.
                if (line == "TOTAL UNIDADES SERVIDAS:")
                {
                    // no more lines are needed
                    return result;
                }

                if (titlePage)
                {
                    if (date == default && DateTime.TryParseExact(line, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                    {
                        continue;
                    }
                }

                if (titlePage && line.StartsWith("Su Referencia:"))
                {
                    // Keeps the text after the prefix as it is, without trimming.
                    orderNo = line.Substring("Su Referencia:".Length);
                }
                else
                {
                    // Expects the lot directly followed by a dd-MM-20yy expiry, then the quantity,
                    // a six-digit code with a dot and one digit, the name, and four amounts with
                    // two decimals after a comma.
                    var match = Regex.Match(line, @"^(?<lote>[A-Z\d-]+)(?<expiry>[0-3]\d-[01]\d-20\d{2})\s+(?<quantity>\d+)\s+(?<code>\d{6})\.\d(?<name>[\w\s\d\.,/]+)\s+(?<pvl>\d+,\d{2})\s+(?<brutto>\d+,\d{2})\s+(?<dto>\d+,\d{2})\s+(?<neto>\d+,\d{2})$");

                    if (!match.Success)
                    {
                        if (table)
                        {
                            Log.ForContext("Line", line).Warning("Should be already a product line, but doesn't match pattern");
                        }
                        continue;
                    }
                    table = true;

                    result.Add(match.Groups);

                }
            }

            // Both flags are reset per page, so the table state never carries over a page break.
            titlePage = false;
            table = false;
        }

        // Reached only when no page contained the totals marker; the lines matched so far are
        // still returned.
        Log.Warning("End of {File} reached before end of table", Path.GetFileName(filename));
        return result;
    }
}
