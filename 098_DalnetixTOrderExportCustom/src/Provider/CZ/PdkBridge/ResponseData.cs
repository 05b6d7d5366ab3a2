using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    /// <summary>
    /// The PDK bridge server's answer: its messages and the files waiting for the client.
    /// </summary>
    [XmlType(Namespace = "http://www.temporarynamespace.org")]
    public class ResponseData
    {
        [XmlElement(Order = 0)]
        public string RequestUID { get; set; }

        [XmlArray(Order = 1)]
        [XmlArrayItem("Message")]
        public ResponseMessage[] Messages { get; set; }

        [XmlArray(Order = 2)]
        [XmlArrayItem("File")]
        public FileData[] FilesForClient { get; set; }
    }
}
