/*
 * Byte-backed access mode, where Read is 0 and Write is 1.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles;

public enum UPReadWrite : byte
{
	Read,
	Write
}
