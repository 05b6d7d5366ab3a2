using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// An order sent to the supplier (Send_Order).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_type
{
    public order_header_type Header { get; set; }
    [XmlArrayItem("Item", IsNullable = false)]
    public order_item_type[] Items { get; set; }
}
