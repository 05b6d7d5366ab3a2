/*
 * Persistent entity, type number 215, holding a decimal rate for an org unit and an activity type.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class CallRate : BaseObject
{
    public CallRate()
    {
        BeTypeNumber = 215;
    }

    public virtual OrgUnit OrgUnit { get; set; }
    public virtual ActivityTypeDetail ActivityType { get; set; }
    public virtual decimal Rate { get; set; }
}
