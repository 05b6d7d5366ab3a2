/*
 * Persistent entity, type number 213, for one user's plan under a cycle plan template and target
 * group, with status, approver name, optional approval date and its plan items.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class UserCyclePlan : BaseObject
{
    public UserCyclePlan()
    {
        BeTypeNumber = 213;
    }

    public virtual CyclePlanTemplate CyclePlanTemplate { get; set; }
    public virtual DfItem TargetGroup { get; set; }
    public virtual User User { get; set; }
    public virtual DramerexType Status { get; set; }
    public virtual string ApprovedBy { get; set; }
    public virtual DateTime? ApprovedDate { get; set; }
    public virtual IList<UserCyclePlanItem> Items { get; set; }
}
