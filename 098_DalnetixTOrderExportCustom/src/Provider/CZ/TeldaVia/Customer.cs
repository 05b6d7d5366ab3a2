/*
 * Builds a Customer from one customer element of a reply. It reads the id attribute and five child
 * elements, and casts the numeric id attribute of customerStore to StoreList.
 */
using System;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    public class Customer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string RegNumber { get; set; }
        public StoreList PrimaryStore { get; set; }

        /// <summary>
        /// A missing element or attribute throws NullReferenceException; a store id that is not a
        /// number from 0 to 255 makes Convert.ToByte throw.
        /// </summary>
        public static Customer Deserialize(XElement element)
        {
            return new Customer
            {
                Id = element.Attribute("id").Value,
                Name = element.Element("customerName").Value,
                Street = element.Element("customerStreet").Value,
                City = element.Element("customerCity").Value,
                Zip = element.Element("customerZip").Value,
                RegNumber = element.Element("customerRegNumber").Value,
                PrimaryStore = (StoreList) Convert.ToByte(element.Element("customerStore").Attribute("id").Value)
            };
            
        }
    }
}
