/*
 * Byte-backed access scopes with explicit values 0 to 3, where None is 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles;

public enum UPAccessType : byte
{
	None = 0,
	All = 1,
	My = 2,
	Subord = 3
}
