using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The products of one transfer campaign (Get_Campaign_Product_List).
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class campaingn_product_list_type
{
    public int TransferID { get; set; }
    [XmlElement("Product")]
    public product_type[] Products { get; set; }
}
