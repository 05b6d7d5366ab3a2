/*
 * Builds the data context used to fill export and notification templates. One Create overload
 * wraps a ready-made dictionary. The other flattens a transfer order into bracketed placeholder
 * keys, a DataTable of items stored under "Table1", and optional signature data. Both overloads
 * return the context with an empty attachment list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Notification;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Templates;

namespace Dalnetix.TOrder.Service.Templates
{
    /// <summary>
    /// The template data sits in OutputData, which is inherited from DalnetixDataContext;
    /// Attachments serves the notification interface.
    /// </summary>
    public class TOExportContext : DalnetixDataContext, IDalnetixNotificationDataContext
    {
       
        /// <summary>
        /// Attachments are left out of XML serialization of the context.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<Welvolor.Notification.Dto.AttachmentDto> Attachments { get; set; }

        /// <summary>
        /// Uses the caller's dictionary as OutputData directly and adds no keys of its own.
        /// </summary>
        public static TOExportContext Create(Dictionary<string, object> data)
        {

            return new TOExportContext
                       {
                           OutputData = data,
                           Attachments = new List<Welvolor.Notification.Dto.AttachmentDto>()
                       };
        }

        /// <summary>
        /// Reads the order, institution, address, items and each item's product and brand without
        /// null checks, so these must be populated.
        /// </summary>
        public static TOExportContext Create(TOProcess context, string currentUserName)
        {
            // Keys are placeholders in square brackets. Total price and item prices are formatted
            // with two decimals in the current culture, and dates as yyyy-MM-dd. The discount and
            // net values are stored unformatted. ACTUAL_DATE is today's local date.
            var dataToReturn = new Dictionary<string, object>
                       {
                           { "[ORDER_NUMBER]", context.TO.OrderNumber },
                           { "[ORDER_TOTAL_PRICE]", context.TO.TotalPrice.ToString("0.00")},
                           { "[ORDER_TOTAL_DISCOUNT]", context.TO.TotalDiscount},
                           { "[ORDER_TOTAL_NET]", context.TO.SummaryTotalNetProfit},
                           { "[ORDER_DATE]", context.TO.Date.ToString("yyyy-MM-dd")},
                           { "[ORDER_NOTE]", context.TO.Note},
                           { "[ORDER_NOTE2]", context.TO.Note2},
                           { "[ORDER_NAME]", context.TO.Name},
                           { "[ORDER_TEMPLATE_NAME]", context.TO.TemplateName},
                           { "[PHARMACIST]", context.TO.PharmacistName},
                           { "[PHARMACIST_EMAIL]", context.TO.PharmacistEmail},
                           { "[ACTUAL_DATE]", DateTime.Today.Date.ToString("yyyy-MM-dd")},
                           { "[ACTUAL_USER_NAME]", currentUserName},
                           { "[OWNER_EMAIL]", context.TO.OwnerEmail},
                           { "[OWNER_PHONE]", context.TO.OwnerPhone},
                           { "[OWNER_NAME]", context.TO.OwnerName},
                           // Customer info
                           { "[CUSTOMER_NAME]", context.TO.Institution.Name},
                           { "[CUSTOMER_ADDRESS]", context.TO.Institution.Address},
                           { "[CUSTOMER_ICO]", context.TO.Institution.Ico},
                           { "[CUSTOMER_DIC]", context.TO.Institution.Dic},
                           { "[CUSTOMER_PRINTNAME]", context.TO.Institution.PrintName},
                           { "[CUSTOMER_PHONECELL]", context.TO.Institution.Address.PhoneCell},
                           { "[CUSTOMER_PHONEHOME]", context.TO.Institution.Address.PhoneHome},
                           { "[CUSTOMER_PHONEWORK1]", context.TO.Institution.Address.PhoneWork1},
                           { "[CUSTOMER_PHONEWORK2]", context.TO.Institution.Address.PhoneWork2},
                           { "[CUSTOMER_PHONEWORK3]", context.TO.Institution.Address.PhoneWork3},
                           { "[CUSTOMER_EMAILWORK]", context.TO.Institution.Address.EmailWork},
                           { "[CUSTOMER_EMAILHOME]", context.TO.Institution.Address.EmailHome},
                           // Distributor info
                           { "[DISTRIBUTOR_NAME]", context.TO.DistributorName},
                           { "[DISTRIBUTOR_CODE]", context.TO.DistribInstCode},
                             { "[SEC_DISTRIBUTOR_NAME]", context.TO.SecondDistributorName},
                           { "[SEC_DISTRIBUTOR_CODE]", context.TO.SecondDistribInstCode}
                       };

            // Columns added by name only are string columns, so each assigned value is converted
            // to text when the row is set.
            var orderItems = new DataTable();
            orderItems.Columns.Add("PRODUCT_NAME");
            orderItems.Columns.Add("PRODUCT_BRAND");
            orderItems.Columns.Add("PRODUCT_EAN");
            orderItems.Columns.Add("PRODUCT_IDNO1");
            orderItems.Columns.Add("PRODUCT_IDNO2");
            orderItems.Columns.Add("PRODUCT_IDNO3");
            orderItems.Columns.Add("PRODUCT_UNITS");
            orderItems.Columns.Add("PRODUCT_AMOUNT");
            orderItems.Columns.Add("PRODUCT_DISCOUNT");
            orderItems.Columns.Add("PRODUCT_FREE_PIECES");
            orderItems.Columns.Add("PRODUCT_BRUTTO_PRICE");
            orderItems.Columns.Add("PRODUCT_PRICE");
            // The table is named "Items", but it is stored in the dictionary under the key
            // "Table1".
            orderItems.TableName = "Items";
            // One row is added per order item, in the same order as the items.
            foreach (Contract.Dto.TransferOrderItemDto x in context.TO.Items)
            {
                var row = orderItems.NewRow();
                row["PRODUCT_NAME"] = x.Product.Name;
                row["PRODUCT_BRAND"] = x.Product.Brand.Name;
                row["PRODUCT_EAN"] = x.Product.Ean;
                row["PRODUCT_IDNO1"] = x.Product.Idno1;
                row["PRODUCT_IDNO2"] = x.Product.Idno2;
                row["PRODUCT_IDNO3"] = x.Product.Idno3;
                row["PRODUCT_UNITS"] = x.Product.Units;
                row["PRODUCT_AMOUNT"] = x.Amount;
                row["PRODUCT_DISCOUNT"] = x.Discount;
                row["PRODUCT_FREE_PIECES"] = x.FreePieces;
                // Prices are preformatted with two decimals rather than relying on the column's
                // default conversion.
                row["PRODUCT_BRUTTO_PRICE"] = x.BruttoPrice.ToString("0.00");
                row["PRODUCT_PRICE"] = x.Price.ToString("0.00");
                orderItems.Rows.Add(row);
            }

            dataToReturn.Add("Table1", orderItems);

            // With no signature carrying data, no signature key is added at all.
            if (context.Signatures != null)
            {
                if (context.Signatures.Any(x => x.Data != null))
                {
                    // With exactly one signature, that signature must be the one with data, so its
                    // Data is stored directly. With several, the whole collection is stored,
                    // including any entries whose Data is null.
                    if (context.Signatures.Count == 1)
                    {
                        dataToReturn.Add("SIGNATURE", context.Signatures.First().Data);
                    }
                    else
                    {
                        dataToReturn.Add("SIGNATURES", context.Signatures);
                    }
                }
            }

            // Attachments starts empty, so callers can add to it without a null check.
            return new TOExportContext
                       {
                           OutputData = dataToReturn,
                           Attachments = new List<Welvolor.Notification.Dto.AttachmentDto>()
                       };
        }
    }
}
