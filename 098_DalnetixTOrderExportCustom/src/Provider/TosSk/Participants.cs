using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The purchaser (pharmacy) and supplier of an order, each by code and ICO.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class Participants
    {
        [XmlElement(Order = 0)]
        public string PurchaserCode { get; set; }

        [XmlElement(Order = 1)]
        public string PurchaserICO { get; set; }

        [XmlElement(Order = 2)]
        public string SupplierCode { get; set; }

        [XmlElement(Order = 3)]
        public string SupplierICO { get; set; }
    }
}
