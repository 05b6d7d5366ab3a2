/*
 * Maps one TOS client record for XmlSerializer. The Order values fix the element sequence, so the
 * Dispensaries list sits between BankAccount and Address in the XML.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// A client of the supplier with its dispensaries (delivery places).
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class Client
    {
        [XmlElement(Order = 0)] public string Id { get; set; }
        [XmlElement(Order = 1)] public string Name { get; set; }
        [XmlElement(Order = 2)] public ClientType Type { get; set; }
        [XmlElement(Order = 3)] public string Web { get; set; }
        [XmlElement(Order = 4)] public string ICO { get; set; }
        [XmlElement(Order = 5)] public string ICDPH { get; set; }
        [XmlElement(Order = 6)] public string DIC { get; set; }
        [XmlElement(Order = 7)] public string BankAccount { get; set; }

        /// <summary>
        /// Written as a Dispensaries wrapper with one Dispensary child per entry. Because of the
        /// empty-array initializer, a missing wrapper deserializes as an empty array, not null.
        /// </summary>
        [XmlArray(Order = 8)]
        [XmlArrayItem("Dispensary", IsNullable = false)]
        public Dispensary[] Dispensaries { get; set; } = [];

        [XmlElement(Order = 9)] public string Address { get; set; }
        [XmlElement(Order = 10)] public string City { get; set; }
        [XmlElement(Order = 11)] public string PostalCode { get; set; }
        [XmlElement(Order = 12)] public string Phone { get; set; }
        [XmlElement(Order = 13)] public string Fax { get; set; }
        [XmlElement(Order = 14)] public string Email { get; set; }
        /// <summary>
        /// Defaults to true, so a client whose IsActive element is missing reads as active.
        /// </summary>
        [XmlElement(Order = 15)] public bool IsActive { get; set; } = true;
    }
}
