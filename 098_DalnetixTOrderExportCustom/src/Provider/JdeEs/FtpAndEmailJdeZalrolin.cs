/*
 * Splits each transfer order by brand before export. Items whose brand type is one of two fixed
 * values go to a clone that is exported as a spreadsheet and mailed through a separate EmailJde.
 * All other items go to a clone handled by the inherited copy-and-mail flow. Both clones keep the
 * original order Id, so results from either path are matched by Id. The spreadsheet path runs
 * after the base export and skips orders the base export marked Failed.
 */
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using MimeKit;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using Dalnetix.TOrder.Export.Custom.Provider.ExcelExporters;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    using Dalnetix.Core.Dto;
    using Dalnetix.Product.Service.Contract.ET;

    public class FtpAndEmailJdeZalrolin : FtpAndEmailJde
    {
        static readonly ILogger log = Serilog.Log.ForContext<FtpAndEmailJdeZalrolin>();
        /// <summary>
        /// Zalrolin - No Substitution
        /// </summary>
        static readonly Guid ZalrolinBrandNoSub = new Guid("09AEE02E-4CA6-4890-9493-89256E771310");
        /// <summary>
        /// Zalrolin - Substitution
        /// </summary>
        static readonly Guid ZalrolinBrandSub = new Guid("AC3C489B-86B6-448A-BEB3-2C5D8DA5B927");
        /// <summary>
        /// Used without null checks, so these must be assigned before an export that contains
        /// matching items.
        /// </summary>
        private EmailJde ZalrolinEmail { get; set; }
        private ZalrolinTOExcelExporter AurExcelExporter { get; set; }
        private string ZalrolinTemplateName { get; set; }

        protected override List<OrderResult> ExportWithResults(List<TransferOrderDto> orders)
        {
            List<TransferOrderDto> zalrolinList = new List<TransferOrderDto>();
            List<TransferOrderDto> jdeList = new List<TransferOrderDto>();
            foreach (var order in orders)
            {
                foreach (var item in order.Items)
                {
                    // Replaces each item's brand with the Brands.ET entry for its Id so BrandType
                    // is available for the split. This changes the items of the caller's orders.
                    item.Product.Brand = Brands.ET[item.Product.Brand.Id];
                }

                // The Id is copied back after cloning so both clones carry the original order's
                // Id.
                var aurClone = Clone(order, true);
                aurClone.Id = order.Id;
                var jdeClone = Clone(order, true);
                jdeClone.Id = order.Id;

                // The two filters split the items: three items with one matching brand give one
                // spreadsheet item and two others.
                jdeClone.Items = order.Items.Where((x) => !(x.Product.Brand.BrandType == ZalrolinBrandNoSub || x.Product.Brand.BrandType == ZalrolinBrandSub)).ToList();
                aurClone.Items = aurClone.Items.Where((x) => x.Product.Brand.BrandType == ZalrolinBrandNoSub ||  x.Product.Brand.BrandType == ZalrolinBrandSub).ToList();
                
                // A clone with no items is dropped, so an order whose items all match never
                // reaches the base export.
                if (aurClone.Items != null && aurClone.Items.Count > 0)
                    zalrolinList.Add(aurClone);

                if (jdeClone.Items != null && jdeClone.Items.Count > 0)
                    jdeList.Add(jdeClone);
            }

            var result = base.ExportWithResults(jdeList);

            if (zalrolinList.Count > 0)
            {
                try
                {
                    foreach (var order in zalrolinList)
                    {
                        // Skips an order whose other half failed in the base export. An order that
                        // had only matching items has no result yet, so it is sent.
                        if (!result.Any(x => x.Order.Id == order.Id && x.Status == OrderResultStatus.Failed))
                        {

                            var filePath = AurExcelExporter.Export(order, ZalrolinTemplateName);

                            // The order number fills {0} in ZalrolinEmail's Subject.
                            ZalrolinEmail.SendEmail(filePath, order.OrderNumber);

                            // Adds a result only if the base export had none for this Id, so mixed
                            // orders keep the base result.
                            if (!result.Any(x => x.Order.Id == order.Id))
                                result.Add(new OrderResult { Order = order, Status = OrderResultStatus.Exported });
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex, "Sending file via email to zalrolin failed");
                    // Any exception stops the loop. Every Exported result is then marked Failed,
                    // including orders already mailed and results from the base export.
                    foreach (var resultOut in result.Where((r) => r.Status == OrderResultStatus.Exported))
                    {
                        resultOut.Status = OrderResultStatus.Failed;
                        resultOut.Message = "Can't send email";
                    }
                }
            }

            return result;

        }
    }
}
