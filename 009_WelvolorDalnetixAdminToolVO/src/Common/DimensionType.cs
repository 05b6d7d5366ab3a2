/*
 * Four dimension kinds, numbered 0 to 3, with Id as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Common;

public enum DimensionType
{
	Id,
	Text,
	Int,
	Bool
}
