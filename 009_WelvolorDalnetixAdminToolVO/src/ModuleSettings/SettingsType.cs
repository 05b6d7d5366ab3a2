/*
 * Five settings kinds; Unknown comes last, with value 4.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;

public enum SettingsType
{
	Settings,
	Budget,
	Mappings,
	Config,
	Unknown
}
