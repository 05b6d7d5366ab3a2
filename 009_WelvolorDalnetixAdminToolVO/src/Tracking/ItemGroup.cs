/*
 * Two item groups whose tags are capitalized forms of their names.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

public enum ItemGroup
{
	[StringValue("Entry")]
	entry,
	[StringValue("Stat")]
	stat
}
