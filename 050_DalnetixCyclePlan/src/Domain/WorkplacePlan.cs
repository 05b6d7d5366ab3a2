/*
 * Adds the same plan fields as InstitutionPlan to the counted workplace type: target group,
 * frequency, optional activity count and cycle plan id.
 */
using Dalnetix.TerritoryManagement.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class WorkplacePlan : WorkplaceWithCounters
{
    public virtual Guid TargetGroupId { get; set; }
    public virtual decimal Frequency { get; set; }
    public virtual decimal? ActivityCount { get; set; }
    public virtual Guid CyclePlanId { get; set; }
}
