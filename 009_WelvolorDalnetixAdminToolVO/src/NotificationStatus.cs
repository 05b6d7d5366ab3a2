/*
 * Three notification states, numbered 0 to 2, with Scheduled as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO;

public enum NotificationStatus
{
	Scheduled,
	Sent,
	Failed
}
