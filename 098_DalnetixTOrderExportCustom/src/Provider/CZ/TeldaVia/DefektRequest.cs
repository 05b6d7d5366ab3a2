/*
 * Request for getDefekt that names the order to query by adding OrderId as an orderId element in
 * the request header.
 */
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class DefektRequest : Request
    {
        public string OrderId { get; set; }
        public override MethodType Method => MethodType.getDefekt;

        protected override XDocument Serialize(XDocument doc)
        {
            var el = new XElement("orderId", OrderId);
            doc.Element("request").Element("header").Add(el);
            return doc;
        }
    }
}
