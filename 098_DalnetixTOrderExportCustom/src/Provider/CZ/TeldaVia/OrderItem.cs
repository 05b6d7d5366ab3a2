/*
 * One order line. Serialize writes it into an order request, and Deserialize reads it back from
 * replies together with its rejection details.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class OrderItem
    {
        /// <summary>
        /// A fixed culture makes quantities use a dot as the decimal separator whatever the server
        /// culture is.
        /// </summary>
        private static readonly CultureInfo EnCulture = new CultureInfo("en-US");

        public string ProductCode { get; set; }
        public ProductCodeType CodeType { get; set; }
        public double Quantity { get; set; }

        public byte RejectedType { get; set; }
        public string RejectMessage { get; set; }
        public int RejectedAmount { get; set; }

        public XElement Serialize()
        {
            var el = new XElement("item");
            el.Add(new XElement("productId", ProductCode));
            el.Add(new XElement("typeOfCode", (byte) CodeType));
            // Always two decimals: 3 becomes "3.00" and 2.5 becomes "2.50".
            el.Add(new XElement("quantity", Quantity.ToString("0.00", EnCulture)));

            return el;
        }

        /// <summary>
        /// rejPacks is parsed as a decimal and truncated toward zero, so "2.75" gives 2. Quantity
        /// is not read back and stays 0.
        /// </summary>
        public static OrderItem Deserialize(XElement el)
        {
            var item = new OrderItem()
            {
                ProductCode = el.Element("productId").Value,
                CodeType = (ProductCodeType) Convert.ToByte(el.Element("typeOfCode").Value),
                RejectedAmount = (int) Double.Parse(el.Element("rejPacks").Value, EnCulture),
                RejectMessage = el.Element("rejText").Value
            };
            // rejWhy is optional; when it is absent or blank, RejectedType stays 0.
            var rejWhy = el.Element("rejWhy");
            if (rejWhy != null && !string.IsNullOrWhiteSpace(rejWhy.Value))
                item.RejectedType = Convert.ToByte(rejWhy.Value);

            return item;
        }
    }
}
