using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// One line of an order sent to the supplier; CodeType 3 marks Code as a PDK code.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_item_type
{
    public int LineNumber { get; set; }
    public int CodeType { get; set; }
    public string Code { get; set; }
    public decimal Quantity { get; set; }
}
