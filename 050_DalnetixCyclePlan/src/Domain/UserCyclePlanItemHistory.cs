/*
 * Persistent entity, type number 216, recording one state of a plan item: its status, proposed
 * rating and frequency, note and reason.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class UserCyclePlanItemHistory : BaseObject
{
    public UserCyclePlanItemHistory()
    {
        BeTypeNumber = 216;
    }

    public virtual UserCyclePlanItem UserCyclePlanItem { get; set; }
    public virtual DramerexType ItemStatus { get; set; }
    public virtual string ProposedRating { get; set; }
    public virtual decimal? ProposedFreq { get; set; }
    public virtual string Note { get; set; }
    public virtual string Reason { get; set; }
}
