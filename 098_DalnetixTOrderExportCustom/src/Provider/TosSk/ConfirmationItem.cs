using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// One confirmed line: the ordered and the confirmed quantity and the line's fault code.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class ConfirmationItem
    {
        [XmlElement(Order = 0)]
        public string ADCCode { get; set; }

        [XmlElement(Order = 1)]
        public string ThirdPartyCode { get; set; }

        [XmlElement(Order = 2)]
        public decimal Quantity { get; set; }

        [XmlElement(Order = 3)]
        public decimal ConfirmedQuantity { get; set; }

        [XmlElement(Order = 4)]
        public OrderFaultCode FaultCode { get; set; }

        [XmlElement(Order = 5)]
        public OrderItemExtensions Extensions { get; set; }
    }
}
