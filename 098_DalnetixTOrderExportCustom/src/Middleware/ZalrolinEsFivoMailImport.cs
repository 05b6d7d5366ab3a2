/*
 * Imports FIVO order files, which arrive as Windows-1252 .txt mail attachments and always use one
 * fixed hospital template. ProcessFile reads the lines in sequence. The first matching lines give
 * the order number, then the date, then the NIF, and later matching lines give products. Unmatched
 * lines are skipped. Products rejected by the template or stock check are reported by email.
 * Rejected products carrying a voucher are saved as a child order in the rejected-voucher state.
 * The saved main order is then run through the voucher preprocessor.
 */
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public partial class ZalrolinEsFivoMailImport : BaseMailImport
    {

        /// <summary>
        /// Template assigned to every order this importer builds.
        /// </summary>
        private static readonly Guid HospitalesToTemplateId = new("62da6259-eadf-497b-8e43-c48018343924");
        private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinEsFivoMailImport>();
        private readonly IManageOrderService _orderService;
        private readonly ZalrolinEsHelper _helper;
        private readonly IOrderPreprocessor _valePreprocessor;
        private readonly IMaintainDistributorService _distributorService;

        public ZalrolinEsFivoMailImport(EmailConfiguration emailConfiguration,
            IManageOrderService orderService,
            ZalrolinEsHelper helper,
            IOrderPreprocessor valePreprocessor,
            string downloadPath,
            string? failureNotifyEmails,
            IMaintainDistributorService distributorService
            ) : base(emailConfiguration, 10, "FIVO", ".txt", downloadPath, failureNotifyEmails)
        {
            _orderService = orderService;
            _helper = helper;
            _valePreprocessor = valePreprocessor;
            _distributorService = distributorService;
            // Needed so that Encoding.GetEncoding(1252) resolves on .NET Core, where legacy code
            // pages are not built in.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public void Test()
        {
            var order = _orderService.GetOrder(new Guid("E3F834A1-FF0F-450B-AEA9-44A811BB5A5B"), true, false);
            var valeOrders = _valePreprocessor.ListOrdersForExport([order]).ToList();

            ProcessFile(@"c:\Users\testuser\Downloads\2400000060.TXT");
        }

        protected override TransferOrderDto? ProcessFile(string file)
        {
            var lines = File.ReadAllLines(file, Encoding.GetEncoding(1252));
            // 0 expects the order-number line, 1 the date line, 2 the NIF line, and 3 or more
            // product lines. The counter advances only on a match, so unrelated lines in between
            // are ignored.
            uint passNr = 0;
            var ok = true;
            var sbErrors = new StringBuilder();

            var order = new TransferOrderDto
            {
                Items = [],
                Channel = ZalrolinEsConstants.Fivo.GetChannel(),
            };
            order.TemplateId = HospitalesToTemplateId;
            order.Template = _orderService.GetTemplate(order.TemplateId, true, false, false, true, true);

            var vouchedItems = new List<TransferOrderItemDto>();
            foreach (var line in lines)
            {
                Match match;
                switch (passNr)
                {
                    case 0:
                        match = OrderNoRegex().Match(line);
                        break;
                    case 1:
                        match = OrderDateRegex().Match(line);
                        break;
                    case 2:
                        match = NifRegex().Match(line);
                        break;
                    default:
                        match = ProductLineRegex().Match(line);
                        break;
                }
                if (match.Success)
                {

                    switch (passNr)
                    {
                        case 0:
                            // Slashes are stripped, e.g. "24/000060" becomes "24000060".
                            order.OrderNumber = match.Groups["number"].Value.Replace("/", "");
                            break;
                        case 1:
                            // Day/month/year in the invariant culture. Any other layout throws
                            // FormatException.
                            order.Date = DateTime.ParseExact(match.Groups["date"].Value, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None).ToUtcDate();
                            break;
                        case 2:
                            ok &= _helper.SetInstitution(order, match.Groups["nif"].Value);
                            break;
                        default:
                            var item = CreateItem(order, match.Groups["code"].Value, match.Groups["amount"].Value, out var error);
                            // An empty error means the product is enabled and joins the order. A
                            // product that is disabled on the template comes back as an item
                            // together with an error, and is kept aside. A bad amount or unknown
                            // product yields no item, only the error text.
                            if (string.IsNullOrEmpty(error))
                            {
                                order.Items.Add(item);
                            }
                            else
                            {
                                sbErrors.AppendLine(error);
                                if (item != null) vouchedItems.Add(item);
                            }
                            // The voucher is attached after the item is routed, so items in either
                            // list carry it.
                            if (item != null && !string.IsNullOrEmpty(match.Groups["voucher"].Value))
                            {
                                item.Voucher = match.Groups["voucher"].Value;
                                item.VoucherReportedByPharmacy = true;
                            }
                            break;
                    }
                    passNr++;
                }
            }
            ZalrolinEsHelper.SetOrderNumber(order, order.OrderNumber);
            ok &= _helper.SetOwner(order);
            Log.Information("Processing order {Number} for pharmacy {Nif}", order.OrderNumber, order.Institution.Ico);

            // Any line errors become the order note and trigger a notification email before the
            // save.
            if (sbErrors.Length > 0)
            {
                order.Note = sbErrors.ToString();
                _helper.SendEmail(order, ZalrolinEsConstants.Fivo, ZalrolinEsHelper.ProductBlockedPrintTemplateId);
            }
            order = _helper.Save(ZalrolinEsConstants.Fivo, order, ok, true, out _);

            // Only rejected items that carry a voucher get their own order.
            vouchedItems = vouchedItems.Where(i => !string.IsNullOrEmpty(i.Voucher)).ToList();
            if (vouchedItems.Any())
            {
                // A failure here is logged and not rethrown, so the main order stays saved.
                try
                {
                    // The clone of the saved order is linked back to it through ParentOrderId.
                    var failedItemsOrder = GenericOrderHandler.Clone(order);
                    failedItemsOrder.ParentOrderId = order.Id;
                    failedItemsOrder.Note = "Out of stock";
                    failedItemsOrder.Items = vouchedItems;
                    failedItemsOrder.State = new(ZalrolinEsHelper.ValeRechazadoStateId);
                    _helper.SaveOrder(failedItemsOrder);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Unable to save fentanilo failed part");
                }
            }
            // ToList forces the lazy preprocessor to actually run over the saved order.
            var valeOrders = _valePreprocessor.ListOrdersForExport([order]).ToList();

            return null;

        }

        /// <summary>
        /// Returns null with a message when the amount is not an integer or the product code is
        /// unknown. Otherwise it returns an item with the parsed amount, and the message is
        /// non-null only when the template disables the product.
        /// </summary>
        private TransferOrderItemDto? CreateItem(TransferOrderDto order, string productCode,
            string amountStr, out string? errorMessage)
        {
            if (!int.TryParse(amountStr, out var amount))
            {
                errorMessage = $"Invalid amount {amountStr}";
                return null;
            }
            var product = ZalrolinEsHelper.FindProduct(productCode, ProductIdentifierType.Code);
            if (product == null)
            {
                errorMessage = $"Product {productCode} not found, {amount} pieces";
                return null;
            }
            // Stock is queried with Guid.Empty when the order has no distributor yet.
            var stocks = _distributorService.GetStock(order.DistributorId ?? Guid.Empty, order.Institution.Id, order.DistribInstCode, DateTime.Now, false);
            if (!_helper.IsEnabled(order.Template!, product, out var tmplItem, amount, stocks.ToList()))
            {
                Log.Information("Product {Code} {Name} on template {TempateId} is disabled, skipping {Amount} pieces",
                    productCode, product.Name, order.Template!.Id, amount);
                errorMessage = $"{productCode} {product.Name} comprimidos recubiertos con película EFG";
            }
            else
            {
                errorMessage = null;
            }
            // The template item is deep-cloned so that setting Amount does not change the template
            // itself.
            var item = tmplItem?.DeepClone();
            item ??= new TransferOrderItemDto
            {
                Product = product
            };
            item.Amount = amount;
            return item;
        }

        /// <summary>
        /// Matches an indented header, a name made of words, then "NUMERO PEDIDO:" and digits with
        /// slashes up to the end of the line.
        /// </summary>
        [GeneratedRegex(@"^\s+(?<name>[\w\.]+( [\w\.]+)*)\s+NUMERO PEDIDO: (?<number>[\d/]+)$")]
        private static partial Regex OrderNoRegex();

        [GeneratedRegex(@"^\s+(?<address>[\w\.\(\)]+( [\w.\(\)]+)*)\s+FECHA PEDIDO: (?<date>[\d/]+)$")]
        private static partial Regex OrderDateRegex();

        /// <summary>
        /// Matches an indented "CIF/NIF:" followed by a single word of letters and digits.
        /// </summary>
        [GeneratedRegex(@"^\s+CIF/NIF:\s+(?<nif>[\w]+)\s*$")]
        private static partial Regex NifRegex();

        /// <summary>
        /// Matches columns separated by whitespace: a six-digit code, the name, amount, unit price,
        /// discount, second discount, VAT, total and an optional voucher. Prices use a decimal
        /// comma. Example: "  123456 ABC 3 1,50 0,00 0 21 4,50 111-22" gives amount "3" and voucher
        /// "111-22".
        /// </summary>
        [GeneratedRegex(@"^\s+(?<code>\d{6})\s+(?<name>[\w\./]+( [\w\./]+)*)\s+(?<amount>\d+)\s+(?<unitprice>[\d,]+)\s+(?<discount>[\d,]+)\s+(?<discount2>\d+)\s+(?<vat>\d+)\s+(?<totalprice>[\d,]+)\s*(?<voucher>[\d-]+)?\s*$")]
        private static partial Regex ProductLineRegex();
    }
}
