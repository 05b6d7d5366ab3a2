/*
 * Persistent entity, type number 211, giving a target visit frequency for a rating string, with
 * optional org unit, specialization and customer type and a linked DfItem.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class VisitFrequencyPlan : BaseObject
{
    public VisitFrequencyPlan()
    {
        BeTypeNumber = 211;
    }

    public virtual DfItem DfItem { get; set; }
    public virtual Guid? OrgUnitId { get; set; }
    public virtual Specialization Specialization { get; set; }
    public virtual string Rating { get; set; }
    public virtual decimal TargetFreq { get; set; }
    public virtual string CustomerType { get; set; }
}
