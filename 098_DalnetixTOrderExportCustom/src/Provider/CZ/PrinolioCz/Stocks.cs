using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The stock list answered by Get_StockList.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class Stocks
{
    [XmlElement("Stock")]
    public stock_type[] StockList { get; set; }
}
