/*
 * Declares PlanHelper, an internal class with no members.
 */
namespace Dalnetix.CyclePlan.Dto.Helper;

class PlanHelper
{
}
