/*
 * Four change states, numbered 0 to 3, with Default as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO;

public enum State
{
	Default,
	New,
	Updated,
	Deleted
}
