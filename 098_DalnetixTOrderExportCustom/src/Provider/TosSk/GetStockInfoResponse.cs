/*
 * Adds the per-product stock list, one Item element per ItemStocks, to the inherited TOS outcome
 * fields; it is empty when absent.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.TosSk
{
    [XmlType(Namespace = "http://services.adcnet.sk/ADCNet/TOS/1.0/Types")]
    public class GetStockInfoResponse : ServiceResponse
    {
        [XmlArray(Order = 0)]
        [XmlArrayItem("Item", IsNullable = false)]
        public ItemStocks[] StocksPerItem { get; set; } = [];
    }
}
