/*
 * Reads a getDefekt reply: the id, state, state text, date and number come from attributes of
 * header/order, and the items come from body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class DefektResponse : Response
    {
        public string OrderNumber { get; set; }
        public OrderState OrderState { get; set; }
        public string StateMessage { get; set; }
        public DateTime OrderDate { get; set; }
        public string Number { get; set; }
        public List<OrderItem> Items { get; set; }

        protected override void DeserializeInternal(XElement response)
        {
            var orderEl = response.Element("header").Element("order");
            OrderNumber = orderEl.Attribute("id").Value;
            // An unknown state letter throws, because MapStringToOrderState has no fallback.
            OrderState = OrderRequest.MapStringToOrderState(orderEl.Attribute("state").Value);
            StateMessage = orderEl.Attribute("stateText").Value;
            // The text must match yyyy-MM-dd HH:mm:ss exactly, with 24-hour time; any other form
            // throws FormatException.
            OrderDate = DateTime.ParseExact(orderEl.Attribute("orderDate").Value, "yyyy-MM-dd HH:mm:ss", new CultureInfo("cs"));
            Number = orderEl.Attribute("number").Value;

            Items = response.Element("body").Elements("item").Select(OrderItem.Deserialize).ToList();
        }
    }
}
