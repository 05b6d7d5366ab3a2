using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// Rebate flags of an order line; ZeroPriceItem marks free pieces.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class RebatesExtension
    {
        [XmlElement(Order = 0)]
        public bool ZeroPriceItem { get; set; }
    }
}
