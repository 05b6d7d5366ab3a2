using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The quantity of one product in a stock.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class stock_product_type
{
    public string ProductCode { get; set; }
    public decimal Quantity { get; set; }
}
