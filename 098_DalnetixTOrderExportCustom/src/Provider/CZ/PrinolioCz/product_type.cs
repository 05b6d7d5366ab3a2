/*
 * Holds one supplier catalogue product as XML data: its name and the codes it is known by, each
 * kept as a string.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// One product of the supplier catalogue (Get_katalog).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class product_type
{
    public string ProductName { get; set; }
    public string ProductCode { get; set; }
    public string APACode { get; set; }
    public string EANCode { get; set; }
    public string PDKCode { get; set; }
    public string SuklCode { get; set; }
    public string ZPCode { get; set; }
}
