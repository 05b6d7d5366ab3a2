/*
 * Four item kinds. XmlType renames the type to TrackingItemType in XML.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

[XmlType("TrackingItemType")]
public enum ItemType
{
	[StringValue("Field")]
	TF,
	[StringValue("Calculated")]
	CALC,
	[StringValue("Track")]
	TRACK,
	None
}
