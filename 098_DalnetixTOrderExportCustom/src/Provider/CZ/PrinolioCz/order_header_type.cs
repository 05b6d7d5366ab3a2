/*
 * Holds the header of an order sent to the supplier; XmlSerializer writes its properties as
 * elements in declaration order.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The header of an order sent to the supplier.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_header_type
{
    public string OrderNumber { get; set; }
    public string ClientCode { get; set; }
    public string DeliveryPlaceCode { get; set; }
    /// <summary>
    /// The date data type writes only the date part, so any time of day in CreateDate is dropped;
    /// the same holds for RequiredDeliveryDate.
    /// </summary>
    [XmlElement(DataType = "date")]
    public DateTime CreateDate { get; set; }
    [XmlElement(DataType = "date")]
    public DateTime RequiredDeliveryDate { get; set; }
    public string OrderNote { get; set; }
    public ordertype_type Type { get; set; }
    public string SourceOrderNumber { get; set; }
    public bool Test { get; set; }
    public string TransferRepre { get; set; }
    public string TransferID { get; set; }
}
