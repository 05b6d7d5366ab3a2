using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The stock of one product in one store (branch), per stock set.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class StoreStock
    {
        [XmlElement(Order = 0)]
        public string StoreId { get; set; }

        [XmlElement(Order = 1)]
        public decimal Quantity { get; set; }

        [XmlElement("StockPerSet", Order = 2)]
        public SetStock[] StockPerSet { get; set; } = [];
    }
}
