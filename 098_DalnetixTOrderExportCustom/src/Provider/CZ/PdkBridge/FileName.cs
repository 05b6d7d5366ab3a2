using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PdkBridge
{
    /// <summary>
    /// Names a file the client has taken over, so the server can drop it.
    /// </summary>
    [XmlType(Namespace = "http://www.temporarynamespace.org")]
    public class FileName
    {
        [XmlElement(Order = 0)]
        public string Name { get; set; }

        [XmlElement(Order = 1)]
        public string UID { get; set; }
    }
}
