using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The header of the supplier's order confirmation; Status 1 partly confirmed, 2 blocked client, 3
/// unknown client, 100 repeat the order.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_confirm_header_type
{
    public string OrderNumber { get; set; }
    public string DistributorOrderNumber { get; set; }
    public string DeliveryPlaceCode { get; set; }
    public confirm_status_type Status { get; set; }
    public string ConfirmationNote { get; set; }
    public DateTime ConfirmDate { get; set; }
}
