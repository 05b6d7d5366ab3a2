/*
 * Contract for objects that expose a settable State value.
 */
namespace Welvolor.Dalnetix.AdminTool.VO;

public interface IStateVO
{
	State State { get; set; }
}
