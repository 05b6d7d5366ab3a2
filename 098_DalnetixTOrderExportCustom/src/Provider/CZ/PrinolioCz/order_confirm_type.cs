using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The supplier's confirmation of an order (Send_Order, Get_Order_Confirm).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_confirm_type
{
    public order_confirm_header_type Header { get; set; }
    [XmlArrayItem("Item", IsNullable = false)]
    public order_confirm_item_type[] Items { get; set; }
}
