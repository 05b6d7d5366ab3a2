using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The outcome every TOS answer carries: Success, or the fault code and its description.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public abstract class ServiceResponse
    {
        [XmlElement(Order = 0)]
        public bool Success { get; set; }

        [XmlElement(Order = 1)]
        public FaultCode FaultCode { get; set; }

        [XmlElement(Order = 2)]
        public string FaultDescription { get; set; }
    }
}
