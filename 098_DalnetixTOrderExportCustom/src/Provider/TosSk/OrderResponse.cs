using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The answer to MakeOrder and GetConfirmation; Confirmation stays null while the order waits.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class OrderResponse : ServiceResponse
    {
        [XmlElement(Order = 0)]
        public Confirmation Confirmation { get; set; }
    }
}
