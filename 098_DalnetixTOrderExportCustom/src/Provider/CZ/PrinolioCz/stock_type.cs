using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// One stock (warehouse) of the Prinolio supplier web service. A stock that does not supply itself
/// names the stock that supplies it in SupplyStoreCode.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class stock_type
{
    public int StockCode { get; set; }
    public string StockName { get; set; }
    public bool SupplyStock { get; set; }
    public int SupplyStoreCode { get; set; }
    [XmlIgnore]
    public bool SupplyStoreCodeSpecified { get; set; }
}
