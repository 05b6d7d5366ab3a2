/*
 * Two cloning methods for sales plans, where Clone is 0 and Move is 1.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager;

public enum SalesPlanCloningMethod
{
	Clone,
	Move
}
