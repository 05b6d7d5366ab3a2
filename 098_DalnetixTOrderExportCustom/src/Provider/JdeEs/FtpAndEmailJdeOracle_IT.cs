/*
 * Builds an Oracle sales-order XML file named with the IT_AUR_ELC_SO_ prefix, copies it to a
 * network folder, mails it and then reports a result for each order. Export resolves each
 * product's brand, calls the inherited PrepareExportFile for the file path and turns a failed copy
 * or email into Failed results. ExportOrder writes one G_ORDER_HEADER for the paid part and one
 * for the free part of each order through exportSingleOrder, exportOrderHeader and
 * exportOrderItem. exportOrderHeader looks up the owner's Oracle id and user record, and it
 * numbers repeated headers of the same order through OrderGroupedCounter, which lasts as long as
 * the instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    public class FtpAndEmailJdeOracle_IT : FtpAndEmailJde
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<FtpAndEmailJdeZalrolin>();

        public ISecurityService SecurityService { get; set; }

        public IUniversalProfilesService ProfileService { get; set; }

        /// <summary>
        /// Subfolder under the inherited NetworkPath that the export file is copied into.
        /// </summary>
        public string NetworkFolder { get; set; }

        
        public override void Export(List<TransferOrderDto> orders)
        {
            foreach (var order in orders)
            {
                foreach (var item in order.Items)
                {
                    // Before the file is built, each item's Brand is replaced by the Brands.ET
                    // entry keyed by the item's current Brand Id.
                    item.Product.Brand = Dalnetix.Product.Service.Contract.ET.Brands.ET[item.Product.Brand.Id];
                }
            }
            
            // An empty path means no file was produced, and the results then go to HandleResults
            // as returned.
            var exportResult = PrepareExportFile(orders, out var sendEmailResults);
            if (!string.IsNullOrEmpty(exportResult))
            {
                Log.Information("Saving JDE file {0} to FTP: {1}", exportResult, NetworkPath + NetworkFolder);
                // File.Copy without the overwrite flag throws when the target file already exists,
                // and that case also lands in the catch below.
                try
                {
                    // exportResult is a full path, so only its file name is joined to the
                    // network folder.
                    File.Copy(exportResult, Path.Combine(NetworkPath, NetworkFolder, Path.GetFileName(exportResult)));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Saving file to FTP failed");

                    foreach (var item in sendEmailResults)
                    {
                        item.Status = OrderResultStatus.Failed;
                    }

                    // After a failed copy every order is reported as Failed and the method returns
                    // here, so no email is sent and HandleResults runs only once.
                    HandleResults(sendEmailResults);

                    return;
                }



                Log.Information("Sending file {0} by email to: {1}", exportResult, SendTo);
                try
                {
                    // A failed email marks every result Failed but still reaches the single
                    // HandleResults call below, and the copied file stays in the network folder.
                    SendEmail(exportResult, "");
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Sending file via email failed");
                    foreach (var item in sendEmailResults)
                    {
                        item.Status = OrderResultStatus.Failed;
                    }
                }
            }

            HandleResults(sendEmailResults);
        }


        protected override string ExportOrder(IEnumerable<TransferOrderDto> toList, int sequenceNumber)
        {
            if (toList == null)
            {
                throw new ArgumentNullException(nameof(toList));
            }
            // Count() enumerates the whole sequence. An empty batch returns null and writes no
            // file.
            if (toList.Count() == 0)
            {
                return null;
            }

            var now = DateTime.Now;

            var xfilename = Path.Combine(ExportPath, Path.ChangeExtension("IT_AUR_ELC_SO_" + now.ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture), "xml"));

            var toListC = toList.ToList();

            var sb = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };
            using (var xw = XmlWriter.Create(sb, xmlWriterSettings))
            {
                xw.WriteStartElement("XX_SAMPLE_SALES_ORDER_XML");
                xw.WriteElementString("SEQUENCE_NUMBER", sequenceNumber.ToString());
                xw.WriteElementString("RECEIVER_ID", "APLORACLE");
                xw.WriteElementString("SENDER_ID", "ITZALROLIN-CRM");
                xw.WriteElementString("TRANSACTION_TYPE", "SALESORDER");
                xw.WriteElementString("VERSION", "1");
                xw.WriteElementString("DATE", now.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                xw.WriteStartElement("LIST_ORDER_HEADER");


                // Ak je objednavka aj pre zdravorkaov aj samplov tak rozdelit do dvoch XML elementov
                foreach (var order in toListC)
                {
                    // Here the paid part depends on Amount alone. An order that also has
                    // FreePieces gets a second header, so on its first export by this instance its
                    // references end in _0 and _1.
                    if (order.Items.Any(x => x.Amount > 0))
                    {
                        exportSingleOrder(xw, order, true);
                    }
                    if (order.Items.Any(x => x.FreePieces> 0))
                    {
                        exportSingleOrder(xw, order, false);
                    }
                }

                xw.WriteEndElement(); // LIST_ORDER_HEADER
                xw.WriteEndElement(); // XX_SAMPLE_SALES_ORDER_XML
            }

            string filename = Path.Combine(ExportPath, xfilename);

            // File.CreateText replaces any file of the same name. It runs only after the XML is
            // complete, so an exception from the header checks leaves no file behind.
            using (StreamWriter tw = File.CreateText(filename))
            {
                tw.Write(sb.ToString());
            }

            // The batch is reported with no failed orders.
            FailedOrders = new List<TransferOrderDto>();

            return filename;
        }

        

        /// <summary>
        /// The paid part takes items with Amount above zero, and the free part takes items with
        /// FreePieces above zero. TOTAL_NR_OF_LINES equals the number of items, and the lines are
        /// numbered from 1 in item order.
        /// </summary>
        private void exportSingleOrder(XmlWriter xw, TransferOrderDto order, bool paidPieces)
        {
            var items = order.Items.Where(x => paidPieces && x.Amount > 0 || !paidPieces && x.FreePieces > 0).ToList();

            exportOrderHeader(xw, order, paidPieces, items.Count);

            var i = 0;
            foreach (var item in items)
            {
                i++;
                exportOrderItem(xw, order, item, i, paidPieces);
            }

            // These close the two elements that exportOrderHeader leaves open at its end.
            xw.WriteEndElement(); // LIST_ORDER_LINE
            xw.WriteEndElement(); // G_ORDER_HEADER
        }

        private void exportOrderHeader(XmlWriter xw, TransferOrderDto order, bool paidPieces, int totalLines)
        {
            // The first header for an order id gets counter 0 and each later one adds 1, e.g. paid
            // part _0 and free part _1. The dictionary is never cleared, so exporting the same
            // order again on this instance goes on to _2. The counter is bumped before the checks
            // below, so a header that throws still uses up its number.
            if (OrderGroupedCounter.ContainsKey(order.Id))
            {
                OrderGroupedCounter[order.Id] = OrderGroupedCounter[order.Id] + 1;
            }
            else
            {
                OrderGroupedCounter.Add(order.Id, 0);
            }

            // The first profile item under this fixed profile id for the owner supplies the Oracle
            // id for SALESREP_ID and for the document reference. If there is none, the throw
            // aborts the whole export.
            var oracleId = ProfileService.GetItems(order.Owner, null, new Guid("FF66CBC5-CB85-4561-9FC3-7BFBA9F1EADB"), false).FirstOrDefault();
            if (oracleId == null)
            {
                throw new Exception("Oracle ID profile is not set for userId: " + order.Owner.ToString());
            }

            var user = SecurityService.GetUser(order.Owner);

            xw.WriteStartElement("G_ORDER_HEADER");
            xw.WriteElementString("ORDER_TYPE", paidPieces ? "Domestic Sale IT-RENMETOR" : "Free Goods IT-AUR");
            xw.WriteElementString("CURRENCY", "EUR");
            // The user's PersonalNo inside OrderNumber is replaced with the Oracle id, e.g.
            // OrderNumber AB12-7, PersonalNo AB12 and Oracle id 900 give 900-7_0. With no
            // PersonalNo the order number is kept as is.
            xw.WriteElementString("ORIG_SYS_DOCUMENT_REF", (string.IsNullOrEmpty(user.PersonalNo) ? order.OrderNumber : order.OrderNumber.Replace(user.PersonalNo, oracleId.Value)) + "_" + OrderGroupedCounter[order.Id].ToString());
            // ToUpper turns the invariant month abbreviation into capitals, e.g. Mar becomes MAR.
            xw.WriteElementString("ORDERED_DATE", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture).ToUpper());
            xw.WriteElementString("PAYMENT_TERM", mapPaymentDueDate(order));
            xw.WriteElementString("BILL_TO_USE_ID", order.Institution.Idno3);
            // This check runs after several header elements have already been written, and the
            // throw ends the export before any file is created.
            if (!order.Institution.Vdl.HasValue)
            {
                throw new Exception("VDL is null for institution: " + order.Institution.Id.ToString());
            }
            xw.WriteElementString("SHIP_TO_USE_ID", order.Institution.Vdl.ToString());
            // With no bill-to institution the element is written empty.
            xw.WriteElementString("UNIQUE_CUSTOMER_REFERENCE_NUMBER", order.BillToInstitution != null ? order.BillToInstitution.Dic : "");
            xw.WriteElementString("TOTAL_NR_OF_LINES", totalLines.ToString());
            xw.WriteElementString("SALESREP_ID", oracleId.Value);
            xw.WriteElementString("COMMENTS", order.Note2);
            xw.WriteStartElement("LIST_ORDER_LINE");
        }

        /// <summary>
        /// Delegates to the inherited GetPaymentTerm.
        /// </summary>
        private string mapPaymentDueDate(TransferOrderDto to)
        {
            return GetPaymentTerm(to);
        }

        /// <summary>
        /// Unlike the Pieces2 export, the price stays empty and the discount goes to
        /// DISCOUNT_PERCENTAGE2 on both paid and free lines.
        /// </summary>
        private void exportOrderItem(XmlWriter xw, TransferOrderDto order, TransferOrderItemDto item, int i, bool paidPieces)
        {
            xw.WriteStartElement("G_ORDER_LINE");
            xw.WriteElementString("LINE_NUMBER", i.ToString());
            xw.WriteElementString("REQUEST_DATE1", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture).ToUpper());
            xw.WriteElementString("ORDER_QUANTITY_UOM", "EA");
            xw.WriteElementString("INVENTORY_ITEM", item.Product.Sap);
            xw.WriteElementString("ITEM_DESCRIPTION", item.Product.Name);
            xw.WriteElementString("UNIQUE_ITEM_REFERENCE_CODE", item.Product.Sukl);
            xw.WriteStartElement("UNIT_SELLING_PRICE");
            xw.WriteEndElement();
            // The quantity is written with the default ToString and no format, so it follows the
            // current culture.
            xw.WriteElementString("LINE_ORDERED_QUANTITY", paidPieces ? item.Amount.ToString() : item.FreePieces.ToString());
            xw.WriteElementString("LINE_ORDERED_QUANTITY_UOM", "EA");
            xw.WriteElementString("DISCOUNT_PERCENTAGE1", "");
            xw.WriteStartElement("DISCOUNT_PERCENTAGE2");
            // DiscountNoleg uses the #######.## pattern, so 15.50 becomes 15.5 and zero becomes an
            // empty value.
            xw.WriteValue(item.DiscountNoleg.ToString("#######.##", CultureInfo.InvariantCulture));
            xw.WriteEndElement();
            xw.WriteElementString("DISCOUNT_PERCENTAGE3", "");
            xw.WriteElementString("CONTEXT", "");
            xw.WriteElementString("ATTRIBUTE1", "");
            xw.WriteElementString("ATTRIBUTE2", "");
            xw.WriteElementString("ATTRIBUTE3", "");
            xw.WriteElementString("ATTRIBUTE4", "");
            xw.WriteElementString("ATTRIBUTE5", "");
            xw.WriteElementString("ATTRIBUTE6", "");
            xw.WriteElementString("ATTRIBUTE7", "");
            xw.WriteElementString("ATTRIBUTE8", "");
            xw.WriteElementString("ATTRIBUTE9", "");
            xw.WriteElementString("ATTRIBUTE10", "");
            xw.WriteElementString("ATTRIBUTE11", "");
            xw.WriteElementString("ATTRIBUTE12", "");
            xw.WriteElementString("ATTRIBUTE13", "");
            xw.WriteElementString("ATTRIBUTE14", "");
            xw.WriteElementString("ATTRIBUTE15", "");
            xw.WriteEndElement();
        }

        /// <summary>
        /// Maps an order id to the number of headers already written for it by this instance.
        /// ExportOrder never resets it.
        /// </summary>
        private Dictionary<Guid, int> OrderGroupedCounter = new Dictionary<Guid, int>();

        
    }
}
