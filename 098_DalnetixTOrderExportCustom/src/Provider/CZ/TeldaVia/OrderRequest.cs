/*
 * Builds an order request: the header gets rep, customerId, customerPerson and offer in that
 * order, plus an optional test marker, and the body gets one item element per line. Its two static
 * maps translate between one-letter state codes and OrderState, and DefektResponse uses them to
 * read order states.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class OrderRequest : Request
    {
        public string Rep { get; set; }
        public string CustomerId { get; set; }
        public string CustomerPerson { get; set; }
        public string Offer { get; set; }
        public bool Test { get; set; }
        public List<OrderItem> Items { get; set; }
        public override MethodType Method => MethodType.order;

        protected override XDocument Serialize(XDocument doc)
        {
            var headerEl = doc.Element("request").Element("header");
            var bodyEl = doc.Element("request").Element("body");

            var element = new XElement("rep", Rep);
            headerEl.Add(element);

            element = new XElement("customerId", CustomerId);
            headerEl.Add(element);

            element = new XElement("customerPerson", CustomerPerson);
            headerEl.Add(element);

            element = new XElement("offer", Offer);
            headerEl.Add(element);

            // The test element, with value 3, is written only when Test is set; otherwise the
            // header has no test element at all.
            if (Test)
            {
                element = new XElement("test", 3);
                headerEl.Add(element);
            }

            // Items must not be null; an empty list gives an order body with no items.
            foreach (var orderItem in Items)
            {
                bodyEl.Add(orderItem.Serialize());
            }

            return doc;
        }

        /// <summary>
        /// Several letters collapse onto one state: both C and E read as Defekt, and B, D and F
        /// read as Queue. Any other letter throws.
        /// </summary>
        public static OrderState MapStringToOrderState(string stateKey)
        {
            switch (stateKey)
            {
                case "C":
                case "E":
                    return OrderState.Defekt;
                case "B":
                case "D":
                case "F":
                    return OrderState.Queue;
                case "U":
                    return OrderState.SendError;
                case "W":
                    return OrderState.CommunicationError;
                case "S":
                    return OrderState.Cancel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stateKey), stateKey);
            }
        }

        /// <summary>
        /// This is not the inverse of the map above: Accept is written as "B", which reads back as
        /// Queue, and Queue is written as "F". Any value outside these six throws.
        /// </summary>
        public static string MapOrderStateToString(OrderState state)
        {
            switch (state)
            {
                case OrderState.Accept:
                    return "B";
                case OrderState.Defekt:
                    return "C";
                case OrderState.Queue:
                    return "F";
                case OrderState.SendError:
                    return "U";
                case OrderState.CommunicationError:
                    return "W";
                case OrderState.Cancel:
                    return "S";
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state.ToString());
            }
        }
    }
}
