/*
 * Builds one Oracle sales-order XML file from a batch of transfer orders and writes it under
 * ExportPath, splitting each order into a paid part and a free-goods part. ExportOrder writes the
 * envelope and loops over the orders. exportSingleOrder picks the items of one part, writes its
 * header through the inherited exportOrderHeader and numbers its lines. exportOrderItem writes
 * each G_ORDER_LINE, and a paid item with Pieces2 gets a second line for those pieces at a full
 * discount. The XML is built in memory and the file is created only afterwards, so a throw while
 * writing leaves no file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    public class FtpAndEmailJdeOraclePieces2 : FtpAndEmailJdeOracle
    {
        /// <summary>
        /// Template ids whose paid lines get the CONTEXT, ATTRIBUTE1 and ATTRIBUTE2 values; when
        /// this is null or holds no matching id, those elements stay empty on every line.
        /// </summary>
        public List<Guid> TemplatesWithAttributes { get; set; }
        protected override string ExportOrder(IEnumerable<TransferOrderDto> toList, int sequenceNumber)
        {
            if (toList == null)
            {
                throw new ArgumentNullException(nameof(toList));
            }
            // An empty batch returns null and creates no file.
            if (!toList.Any())
            {
                return null;
            }
            var now = DateTime.Now;

            // Any item whose brand type is neither Zalrolin value switches the whole file to the
            // other file prefix and SENDER_ID, so one mixed order relabels every order in the
            // batch.
            var isDramelixExport =
                !toList.All(x => x.Items.All(y => y.Product.Brand.BrandType == ZalrolinBrandNoSub || y.Product.Brand.BrandType == ZalrolinBrandSub));
            

            // The name is the prefix plus the export time to the second in ddMMyyyyHHmmss form,
            // with an .xml extension.
            var xfilename =
                Path.Combine(ExportPath,
                    Path.ChangeExtension(
                        (isDramelixExport ? "ES_ARV_ELC_SO_"  : "ES_AUR_ELC_SO_") + now.ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture), "xml"));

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
                xw.WriteElementString("SENDER_ID", isDramelixExport ? "ESDRAMELIX-CRM" :  "ESZALROLIN-CRM");
                xw.WriteElementString("TRANSACTION_TYPE", "SALESORDER");
                xw.WriteElementString("VERSION", "1");
                xw.WriteElementString("DATE", now.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
                xw.WriteStartElement("LIST_ORDER_HEADER");
        
                foreach (var order in toListC)
                {
                    // The paid part gets part number 0. The free part gets 1 when a paid part was
                    // written before it, and 0 otherwise.
                    var partCounter = 0;
                    // A null Pieces2 compares as false, so only a real Amount or Pieces2 above
                    // zero produces a paid part.
                    if (order.Items.Any(x => x.Amount > 0 || x.Pieces2 > 0))
                    {
                        exportSingleOrder(xw, order, true, partCounter++);
                    }
                    if (order.Items.Any(x => x.FreePieces > 0))
                    {
                        exportSingleOrder(xw, order, false, partCounter);
                    }
                }

                xw.WriteEndElement(); // LIST_ORDER_HEADER
                xw.WriteEndElement(); // XX_SAMPLE_SALES_ORDER_XML
            }

            using (var tw = File.CreateText(Path.Combine(ExportPath, xfilename)))
            {
                tw.Write(sb.ToString());
            }
            // The batch is reported with no failed orders, because FailedOrders is replaced by an
            // empty list.
            FailedOrders = new List<TransferOrderDto>();
            return xfilename;
        }
        
        private void exportSingleOrder(XmlWriter xw, TransferOrderDto order, bool paidPieces, int orderPartNo)
        {
            var items = order.Items.Where(x => paidPieces && (x.Amount > 0 || (x.Pieces2.HasValue && x.Pieces2 > 0)) || !paidPieces && x.FreePieces > 0).ToList();

            // TOTAL_NR_OF_LINES counts the G_ORDER_LINE elements written below, so a line with
            // both Amount and Pieces2 counts twice.
            var totalLines = items.Count(x => paidPieces ? x.Amount > 0 : x.FreePieces > 0)
                             + (paidPieces ? items.Count(x => x.Pieces2.HasValue && x.Pieces2.Value > 0) : 0);
            exportOrderHeader(xw, order, totalLines, orderPartNo);

            var i = 0;
            foreach (var item in items)
            {
                // A paid line with only Pieces2 skips this and writes just its extra-pieces line.
                // In the free part, only the FreePieces quantity of each line is written here.
                if (paidPieces ? item.Amount > 0 : item.FreePieces > 0)
                {
                    i++;

                    exportOrderItem(xw, order, item, i, paidPieces);
                }

                if (paidPieces && item.Pieces2.HasValue && item.Pieces2.Value > 0)
                {
                    i++;

                    exportOrderItem(xw, order, item, i, paidPieces, true);
                }
            }

            // These close the two elements that exportOrderHeader leaves open, so the header call
            // has to come before the lines are written.
            xw.WriteEndElement(); // LIST_ORDER_LINE
            xw.WriteEndElement(); // G_ORDER_HEADER
        }

        /// <summary>
        /// pieces2 true writes the Pieces2 quantity instead of Amount. It is only passed together
        /// with paidPieces true.
        /// </summary>
        private void exportOrderItem(XmlWriter xw, TransferOrderDto order, TransferOrderItemDto item, int i, bool paidPieces, bool pieces2 = false)
        {
            xw.WriteStartElement("G_ORDER_LINE");
            xw.WriteElementString("LINE_NUMBER", i.ToString());
            xw.WriteElementString("REQUEST_DATE1", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            xw.WriteElementString("ORDER_QUANTITY_UOM", "EA");
            xw.WriteElementString("INVENTORY_ITEM", item.Product.Sap);
            xw.WriteElementString("ITEM_DESCRIPTION", item.Product.Name);
            xw.WriteElementString("UNIQUE_ITEM_REFERENCE_CODE", item.Product.Sukl);
            xw.WriteStartElement("UNIT_SELLING_PRICE");
            // The #######.## pattern drops trailing zeros and writes an empty value for zero, e.g.
            // 12.50 becomes 12.5.
            xw.WriteValue(item.UnitPrice.ToString("#######.##", CultureInfo.InvariantCulture));
            xw.WriteEndElement();
            // The # format writes no decimal digits. The quantity picked here is above zero on
            // every call path, so the value is never empty.
            xw.WriteElementString("LINE_ORDERED_QUANTITY", pieces2 ? item.Pieces2.Value.ToString() :(paidPieces ? item.Amount.ToString("#") : item.FreePieces.ToString("#")));
            xw.WriteElementString("LINE_ORDERED_QUANTITY_UOM", "EA");
            xw.WriteStartElement("DISCOUNT_PERCENTAGE");
            // Free-goods lines leave DISCOUNT_PERCENTAGE empty, while the Pieces2 line of a paid
            // item is sent at 100.00.
            if (paidPieces)
            {
                xw.WriteValue(pieces2  ? "100.00" : item.Discount.ToString("#######.##", CultureInfo.InvariantCulture));
            }

            xw.WriteEndElement();
            var context = "";
            var attribute1 = "";
            var attribute2 = "";
            // Both the Amount line and the Pieces2 line of a paid item get the attribute values,
            // but only when the order's TemplateId is listed.
            if (paidPieces && TemplatesWithAttributes != null && TemplatesWithAttributes.Contains(order.TemplateId))
            {
                context = "ES Additional Details";
                // N0 uses the current culture, so rounding to whole units and any group separators
                // follow the server setting, e.g. 1234.6 may become 1,235.
                attribute1 = item.DiscountNoleg.ToString("N0");
                // ATTRIBUTE2 takes the first value the dynamic-values lookup returns for the
                // order's institution. With no result or a null value it stays empty.
                var nazov = DynamicValuesService.GetValue(new Guid("2F2315ED-1138-4D34-95AE-929D0BA56BA7"),
                    order.Institution.Id, null, null, null, true, true, false, false, false);
                if (nazov != null && nazov.Count > 0 && nazov[0].Value != null)
                {
                    attribute2 = nazov[0].Value;
                }
            }
            xw.WriteElementString("CONTEXT", context);
            xw.WriteElementString("ATTRIBUTE1", attribute1);
            xw.WriteElementString("ATTRIBUTE2", attribute2);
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
    }
}
