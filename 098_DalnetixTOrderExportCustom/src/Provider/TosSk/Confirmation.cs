using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The supplier's confirmation of an order: its fault code and the confirmed lines.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class Confirmation
    {
        [XmlElement(Order = 0)]
        public string OrderNumber { get; set; }

        [XmlElement(Order = 1)]
        public OrderFaultCode FaultCode { get; set; }

        [XmlArray(Order = 2)]
        [XmlArrayItem("Item", IsNullable = false)]
        public ConfirmationItem[] Items { get; set; } = [];
    }
}
