/*
 * Seven group keys, numbered 0 to 6 in order, with Other as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Activities;

public enum GroupKeys
{
	Other,
	PersonVisit,
	InstitutionVisit,
	DoubleVisitWithAssessment,
	DoubleVisitSummary,
	DoubleVisitNoTarget,
	MultiTarget
}
