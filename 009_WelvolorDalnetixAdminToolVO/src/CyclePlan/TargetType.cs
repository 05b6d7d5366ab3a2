/*
 * Two target kinds: Person is 0 and Institution is 1.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan;

public enum TargetType
{
	Person,
	Institution
}
