/*
 * Request for getCustomers that adds the customer type, written as its numeric byte value, as a
 * typeOfCust element in the request header.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class CustomerRequest : Request
    {
        public CustomerType CustomerType { get; set; }
        public override MethodType Method => MethodType.getCustomers;

        protected override XDocument Serialize(XDocument doc)
        {
            var el = new XElement("typeOfCust", (byte)CustomerType);
            doc.Element("request").Element("header").Add(el);
            return doc;
        }
    }
}
