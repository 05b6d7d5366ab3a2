/*
 * Holds the order-level rebate extension; Rebates stays null when its element is absent.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class OrderExtensions
    {
        [XmlElement(Order = 0)]
        public RebatesExtension Rebates { get; set; }
    }
}
