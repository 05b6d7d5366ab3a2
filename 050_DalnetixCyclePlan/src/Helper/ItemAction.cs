/*
 * Lists the item actions create, edit, approve and reject as 0–3.
 */
namespace Dalnetix.CyclePlan.Helper
{
    public enum ItemAction
    {
        Create = 0,
        Edit = 1,
        Approve = 2,
        Reject = 3
    };
}
