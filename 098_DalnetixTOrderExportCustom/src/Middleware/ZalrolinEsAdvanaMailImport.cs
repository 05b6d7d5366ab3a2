/*
 * Imports Advana order files that arrive as .csv mail attachments. The hyphen-separated file name
 * supplies the order number, the pharmacy NIF, an order type and the pharmacy software. The helper
 * then fills in the institution, owner, template and distributor, and loads that distributor's
 * stock. It parses the file content against that stock and saves the order.
 */
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Buffers;
using System.IO;
using System.Linq;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class ZalrolinEsAdvanaMailImport(EmailConfiguration emailConfiguration,
        IManageOrderService orderService,
        ZalrolinEsHelper helper,
        string downloadPath,
        string? failureNotifyEmails,
        IMaintainDistributorService distributorService
        ) : BaseMailImport(emailConfiguration, 10, "Advana", ".csv", downloadPath, failureNotifyEmails)
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinEsAdvanaMailImport>();

        private readonly IManageOrderService _orderService = orderService;
        private readonly IMaintainDistributorService _distributorService = distributorService;
        private readonly ZalrolinEsHelper _helper = helper;



        protected override TransferOrderDto? ProcessFile(string file)
        {
            // Example: "123-B12345678-P01-Soft" splits into ["123", "B12345678", "P01", "Soft"]. A
            // name with fewer than four parts throws here or below.
            var fileParts = Path.GetFileNameWithoutExtension(file).Split('-');
            var orderType = fileParts[2];

            // "P01" starts with 'P' and so maps to Advana; any other first letter maps to
            // FarmaOrder.
            var ct = orderType[0] == 'P' ? ZalrolinEsConstants.Advana : ZalrolinEsConstants.FarmaOrder;
             
            var order = new TransferOrderDto
            {
                Date = DateTime.Today.ToUtcDate(),
                Imported_PharmacySoftware = fileParts[3],
                Items = [],
                Channel = ct.GetChannel(),
            };
            var nif = fileParts[1];

            // Looks up the distributor code in the equivalence list by order type and a
            // case-insensitive NIF match. When nothing matches, the raw order type is used, e.g.
            // "P01".
            order.Imported_DistributorCode = _orderService.GetImportSettings().FedicomEquivalenceList
                .FirstOrDefault(x => x.Fve == orderType && x.Nif.Equals(nif, StringComparison.InvariantCultureIgnoreCase))
                ?.Fedicom ?? orderType;

            // Each step is folded into ok with &=, so every step still runs and a single failure
            // marks the order as not ok. SetOrderNumber's outcome is not included.
            var ok = _helper.SetInstitution(order, nif);
            ZalrolinEsHelper.SetOrderNumber(order, fileParts[0]);
            ok &= _helper.SetOwner(order);
            ok &= _helper.SetTemplate(order);
            ok &= _helper.SetDistributor(order);

            // When no distributor was resolved, Guid.Empty is passed.
            var stock = _distributorService.GetStock(order.DistributorId ?? Guid.Empty, order.Institution.Id, order.DistribInstCode, DateTime.Now, true).ToList();

            Log.Information("Processing order {Number} ({Type}) for pharmacy {Nif}", order.OrderNumber, orderType, nif);
            _helper.ProcessAdvanaFileContent(order, file, ct, stock);
            return _helper.Save(ct, order, ok, true, out _);
        }
    }


}
