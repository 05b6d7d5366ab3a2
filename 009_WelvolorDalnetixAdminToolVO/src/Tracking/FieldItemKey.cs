/*
 * Two field keys, each tagged with readable StringValue text.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

public enum FieldItemKey
{
	[StringValue("Date")]
	TRACK_DATE,
	[StringValue("Day of week")]
	TRACK_DAYOFWEEK
}
