using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The actual stock of one warehouse (Get_Actual_Stock).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class Actual_Stock_type
{
    public int StockCode { get; set; }
    [XmlElement("Product")]
    public stock_product_type[] Products { get; set; }
}
