using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    /// <summary>
    /// The stock of one product across the supplier's stores.
    /// </summary>
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class ItemStocks
    {
        [XmlElement(Order = 0)]
        public string ADCCode { get; set; }

        [XmlElement(Order = 1)]
        public string ThirdPartyCode { get; set; }

        [XmlElement("StockPerStore", Order = 2)]
        public StoreStock[] StockPerStore { get; set; } = [];
    }
}
