using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    /// <summary>
    /// A message the PDK bridge server returns with its answer.
    /// </summary>
    [XmlType(Namespace = "http://www.temporarynamespace.org")]
    public class ResponseMessage
    {
        [XmlElement(Order = 0)]
        public string Code { get; set; }

        [XmlElement(Order = 1)]
        public string Text { get; set; }
    }
}
