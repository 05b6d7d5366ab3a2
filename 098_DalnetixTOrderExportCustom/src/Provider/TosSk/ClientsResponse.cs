/*
 * Adds the Clients list, one Client element per entry, to the outcome fields every TOS answer
 * inherits.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class ClientsResponse : ServiceResponse
    {
        [XmlArray(Order = 0)]
        [XmlArrayItem("Client", IsNullable = false)]
        public Client[] Clients { get; set; } = [];
    }
}
