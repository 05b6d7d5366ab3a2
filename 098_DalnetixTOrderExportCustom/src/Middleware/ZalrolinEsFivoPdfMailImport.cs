/*
 * Imports FIVO orders from PDF mail attachments. ProcessFile reads the PDF text, using OCR when
 * too little text is embedded, and takes the order number, date and institution NIF from the first
 * regex matches. It then cuts the text into one row per six-digit product code and reads an amount
 * and an optional voucher from each row. Rejected items are listed in the order note and emailed,
 * and the order is saved through the helper. Rejected items that carry a voucher go into a child
 * order in a waiting state, and the saved order is then handed to the preprocessor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

/// <summary>
/// FIVO order loaded from a textual / scanned PDF. The PDF contains the order
/// number, date, destination NIF and a table of product codes (6 digits) with
/// the order amount in packages.
/// </summary>
public partial class ZalrolinEsFivoPdfMailImport : BaseMailImport
{
    /// <summary>
    /// Minimum count of letters and digits across all pages. Below it the embedded text counts as
    /// absent, so a page holding only "Pag 1" (five such characters) goes to OCR.
    /// </summary>
    private const int MinDigitalTextChars = 20;

    private static readonly Guid HospitalesToTemplateId = new("62da6259-eadf-497b-8e43-c48018343924");

    private static readonly global::Serilog.ILogger Log = global::Serilog.Log.ForContext<ZalrolinEsFivoPdfMailImport>();

    private readonly IManageOrderService _orderService;
    private readonly ZalrolinEsHelper _helper;
    private readonly IOrderPreprocessor _valePreprocessor;
    private readonly IMaintainDistributorService _distributorService;
    private readonly IScannedPdfTextExtractor _ocrTextExtractor;

    public ZalrolinEsFivoPdfMailImport(EmailConfiguration emailConfiguration, IManageOrderService orderService, ZalrolinEsHelper helper, IOrderPreprocessor valePreprocessor, string downloadPath, string failureNotifyEmails, IMaintainDistributorService distributorService, IScannedPdfTextExtractor ocrTextExtractor)
        : base(emailConfiguration, 10, "FIVO", ".pdf", downloadPath, failureNotifyEmails)
    {
        _orderService = orderService;
        _helper = helper;
        _valePreprocessor = valePreprocessor;
        _distributorService = distributorService;
        _ocrTextExtractor = ocrTextExtractor;
    }

    /// <summary>
    /// Returns null on every path: the order is persisted by the helper and passed to the
    /// preprocessor rather than returned. The flag valid is combined with &amp;=, so one false from
    /// SetInstitution or SetOwner stays false and is passed to Save.
    /// </summary>
    protected override TransferOrderDto ProcessFile(string file)
    {
        var valid = true;
        var notImportedItemsMessage = new StringBuilder();
        var order = new TransferOrderDto
        {
            Items = new List<TransferOrderItemDto>(),
            Channel = ZalrolinEsConstants.Fivo.GetChannel(),
            TemplateId = HospitalesToTemplateId
        };
        order.Template = _orderService.GetTemplate(order.TemplateId);
        // Collects items whose CreateItem call reported a message. It can contain nulls when the
        // amount failed to parse or the product was unknown.
        var lostToCreateInFix = new List<TransferOrderItemDto>();

        using var stream = File.OpenRead(file);
        using var doc = new PdfLoadedDocument(stream);
        // Text already embedded in the PDF; when it is missing the document looks like a scanned one and gets OCR'ed
        var text = ExtractText(doc, file, _ocrTextExtractor);

        var orderNoMatch = OrderNoRegex().Match(text);
        if (orderNoMatch.Success)
        {
            // Slashes are stripped, so "12/34567890" becomes "1234567890".
            order.OrderNumber = orderNoMatch.Groups["number"].Value.Replace("/", "");
        }

        var dateMatch = OrderDateRegex().Match(text);
        if (dateMatch.Success)
        {
            // Only the first dd/MM/yyyy match is used. A matched but impossible day or month makes
            // ParseExact throw.
            order.Date = DateTime.ParseExact(dateMatch.Groups["date"].Value, "dd/MM/yyyy", CultureInfo.InvariantCulture).ToUtcDate();
        }

        var nifMatch = NifRegex().Match(text);
        if (nifMatch.Success)
        {
            // Uses only the first letter followed by eight digits that is not preceded by a word
            // character.
            valid &= _helper.SetInstitution(order, nifMatch.Groups["nif"].Value);
        }

        var codeMatches = ProductCodeRegex().Matches(text);
        for (var i = 0; i < codeMatches.Count; i++)
        {
            var code = codeMatches[i].Groups["code"].Value;
            var start = codeMatches[i].Index;
            // A row runs from this code's position to the next code's position, or to the end of
            // the text. For example, codes at 100 and 160 give a 60-character row, so the amount
            // and voucher regexes see only this product's text.
            var end = i + 1 < codeMatches.Count ? codeMatches[i + 1].Index : text.Length;
            var row = text.Substring(start, end - start);

            // Order amount is the number followed by a price with two decimals
            var amountMatch = ProductAmountRegex().Match(row);
            // The first "digits, whitespace, comma price" in the row is taken, so "3 12,50" gives
            // amount 3. Rows without this pattern are only logged.
            if (!amountMatch.Success)
            {
                Log.Warning("Unable to find quantity for product {Code} in {Row}", code, row);
                continue;
            }

            // A bad amount or unknown product gives a null item with a message. A disabled product
            // gives a real item with a message, so it lands in lostToCreateInFix.
            var item = CreateItem(order, code, amountMatch.Groups["amount"].Value, out var msg);
            if (string.IsNullOrEmpty(msg))
            {
                order.Items.Add(item);
            }
            else
            {
                notImportedItemsMessage.AppendLine(msg);
                lostToCreateInFix.Add(item);
            }

            // The item may be the same object already added to lostToCreateInFix. Setting the
            // voucher here is what later selects it for the follow-up order.
            var voucherMatch = VoucherRegex().Match(row);
            if (voucherMatch.Success && item != null)
            {
                item.Voucher = voucherMatch.Groups["voucher"].Value;
                item.VoucherReportedByPharmacy = true;
            }
        }

        ZalrolinEsHelper.SetOrderNumber(order, order.OrderNumber);
        valid &= _helper.SetOwner(order);

        Log.Information("Processing order {Number} for pharmacy {Nif}",
            order.OrderNumber, order.Institution.Ico);

        if (notImportedItemsMessage.Length > 0)
        {
            order.Note = notImportedItemsMessage.ToString();
            _helper.SendEmail(order, ZalrolinEsConstants.Fivo,
                ZalrolinEsHelper.ProductBlockedPrintTemplateId);
        }

        // A null result from Save ends processing before any follow-up order or preprocessing.
        order = _helper.Save(ZalrolinEsConstants.Fivo, order, valid, true, out var retId);
        if (order == null)
        {
            return null;
        }

        // For fentanilo items with a voucher, create the pending part of the order in a separate order
        lostToCreateInFix = lostToCreateInFix.Where(i => i != null && !string.IsNullOrEmpty(i.Voucher)).ToList();
        // Only rejected items that received a voucher remain; nulls were dropped by the filter.
        if (lostToCreateInFix.Any())
        {
            try
            {
                // The clone of the saved order is linked to it through ParentOrderId. A failure
                // here is logged and does not stop the main order from reaching the preprocessor.
                var fix = GenericOrderHandler.Clone(order);
                fix.ParentOrderId = order.Id;
                fix.Note = "Out of stock";
                fix.Items = lostToCreateInFix;
                fix.State = new DramerexTypeDto(ZalrolinEsHelper.EsperaDeProductoStateId);
                _helper.SaveOrder(fix);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to save fentanilo failed part");
            }
        }

        // ToList forces enumeration of the returned sequence so the preprocessing runs; its result
        // is discarded.
        _valePreprocessor.ListOrdersForExport(new[] { order }).ToList();
        return null;
    }

    /// <summary>
    /// Text already embedded in the PDF. When it is missing the document is treated as a
    /// scanned one and run through OCR.
    /// </summary>
    internal static string ExtractText(PdfLoadedDocument doc, string filePath,
        IScannedPdfTextExtractor ocrTextExtractor)
    {
        var pages = doc.Pages.Cast<PdfPageBase>().ToList();
        // Pages are joined with spaces and line breaks are flattened, so a table row split across
        // lines still matches patterns that use \s+.
        var text = string.Join(" ", pages.Select(p => p.ExtractText(true).Replace('\r', ' ').Replace('\n', ' ')));
        if (text.Count(char.IsLetterOrDigit) >= MinDigitalTextChars)
        {
            return text;
        }

        Log.Information("No embedded text found, treating as a scanned document and running OCR");
        return ocrTextExtractor.ExtractText(filePath);
    }

    private TransferOrderItemDto CreateItem(TransferOrderDto order, string productCode, string amountStr, out string errorMessage)
    {
        // The amount regex only yields digits, so this fails when the value overflows int, for
        // example with eleven digits.
        if (!int.TryParse(amountStr, out var amount))
        {
            errorMessage = "Invalid amount " + amountStr;
            return null;
        }

        var product = ZalrolinEsHelper.FindProduct(productCode, ProductIdentifierType.Code);
        if (product == null)
        {
            errorMessage = $"Product {productCode} not found, {amount} pieces";
            return null;
        }

        // Stock is queried separately for each item. A missing distributor id is passed as
        // Guid.Empty.
        var stock = _distributorService.GetStock(
            order.DistributorId ?? Guid.Empty, order.Institution.Id, order.DistribInstCode, DateTime.Now).ToList();
        TransferOrderItemDto test;
        // IsEnabled fills test, which becomes the base of the returned item. A disabled product
        // still yields an item, but with an error message set.
        if (!_helper.IsEnabled(order.Template, product, out test, amount, stock))
        {
            Log.Information("Product {Code} {Name} on template {TempateId} is disabled, skipping {Amount} pieces",
                productCode, product.Name, order.Template.Id, amount);
            errorMessage = productCode + " " + product.Name + " comprimidos recubiertos con pel\u00EDcula EFG";
        }
        else
        {
            errorMessage = null;
        }

        // When cloning gives null, a bare item holding just the product is used. In both cases the
        // parsed amount replaces any amount from the template.
        var res = test.DeepClone();
        if (res == null)
        {
            res = new TransferOrderItemDto { Product = product };
        }
        res.Amount = amount;
        return res;
    }

    [GeneratedRegex(@"(?<!\d)(?<number>\d{2}/\d{8})(?!\d)")]
    internal static partial Regex OrderNoRegex();

    [GeneratedRegex(@"(?<!\d)(?<date>\d{2}/\d{2}/\d{4})(?!\d)")]
    internal static partial Regex OrderDateRegex();

    /// <summary>
    /// Matches a letter plus eight digits, for example "B12345678", not preceded by a letter, digit
    /// or underscore.
    /// </summary>
    [GeneratedRegex(@"(?<!\w)(?<nif>[A-Za-z]\d{8})(?!\d)")]
    internal static partial Regex NifRegex();

    /// <summary>
    /// The lookbehind rejects digits preceded by a hyphen, so the tail of a voucher like "7-123456"
    /// is not read as a product code.
    /// </summary>
    [GeneratedRegex(@"(?<![\d-])(?<code>\d{6})(?!\d)")]
    internal static partial Regex ProductCodeRegex();

    [GeneratedRegex(@"(?<amount>\d+)\s+\d+,\d{2}")]
    internal static partial Regex ProductAmountRegex();

    /// <summary>
    /// Matches one to three digits, a hyphen and at least six digits, for example "12-3456789".
    /// </summary>
    [GeneratedRegex(@"(?<!\d)(?<voucher>\d{1,3}-\d{6,})(?!\d)")]
    internal static partial Regex VoucherRegex();
}
