using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// One confirmed line: the ordered and the confirmed quantity and, for a defect, its code and
/// message.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class order_confirm_item_type
{
    public int LineNumber { get; set; }
    public string Code { get; set; }
    public decimal Quantity { get; set; }
    public decimal ConfirmedQuantity { get; set; }
    public items_defectcode_type DefectCode { get; set; }
    [XmlIgnore]
    public bool DefectCodeSpecified { get; set; }
    public items_defectmessage_type DefectMessage { get; set; }
    [XmlIgnore]
    public bool DefectMessageSpecified { get; set; }
}
