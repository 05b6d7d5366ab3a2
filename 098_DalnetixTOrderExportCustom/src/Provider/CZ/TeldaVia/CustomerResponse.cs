/*
 * Parses a getCustomers reply by turning each customer element under body into a Customer. A body
 * with no customer elements gives an empty list, and a missing body throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{ 
    internal class CustomerResponse : Response
    {

        public List<Customer> Customers { get; set; }

        protected override void DeserializeInternal(XElement response)
        {
            var body = response.Element("body");
            Customers = body.Elements("customer").Select(el => Customer.Deserialize(el)).ToList();
        }

        public CustomerResponse()
        {
        }
    }
}
