/*
 * Holds one supplier transfer campaign, with its id, name and validity period, as XML-serialized
 * data.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// One transfer campaign of the supplier (Get_Campaign_List).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class campaign_type
{
    public int TransferID { get; set; }
    public string TransferName { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public bool SeparateDeliveryNote { get; set; }
    /// <summary>
    /// XmlSerializer writes SeparateDeliveryNote only when this flag is true and sets it on
    /// reading.
    /// </summary>
    [XmlIgnore]
    public bool SeparateDeliveryNoteSpecified { get; set; }
}
