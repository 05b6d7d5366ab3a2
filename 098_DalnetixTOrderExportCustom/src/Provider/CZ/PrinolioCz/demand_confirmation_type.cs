using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// Asks the supplier for the confirmation of an order already sent.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class demand_confirmation_type
{
    public string DistributorOrderNumber { get; set; }
    public string DeliveryPlaceCode { get; set; }
    [XmlElement(DataType = "date")]
    public DateTime OrderDate { get; set; }
}
