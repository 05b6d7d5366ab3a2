using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.PrinolioCz;

/// <summary>
/// The service information answered by Get_Info.
/// </summary>
[XmlType(Namespace = "http://ws.prinolio.cz/suppWS/sv100")]
public class info_type
{
    public string Version { get; set; }
    public DateTime ServerTime { get; set; }
}
