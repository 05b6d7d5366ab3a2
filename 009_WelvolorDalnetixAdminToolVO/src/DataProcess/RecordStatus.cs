/*
 * Fourteen record states, numbered in declaration order, with Unknown as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

public enum RecordStatus
{
	Unknown,
	Valid,
	Failed,
	Insert,
	Update,
	Pending,
	NotProcessed,
	NotAssigned,
	Ready,
	Mapped,
	Duplicate,
	Imported,
	DataGathered,
	ServerOrCBEIMerge
}
