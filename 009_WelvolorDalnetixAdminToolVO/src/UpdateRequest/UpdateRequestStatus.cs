/*
 * Ten request states, numbered in order. All sits between InfoAdded and Completed.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

public enum UpdateRequestStatus
{
	Unknown,
	New,
	Submitted,
	Rejected,
	Accepted,
	SendForVerification,
	NeedMoreInfo,
	InfoAdded,
	All,
	Completed
}
