using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The quantity of one stock set; sets whose id starts with '!' are not for sale.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class SetStock
    {
        [XmlElement(Order = 0)]
        public string SetId { get; set; }

        [XmlElement(Order = 1)]
        public decimal Quantity { get; set; }
    }
}
