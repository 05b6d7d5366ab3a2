/*
 * Persistent entity, type number 212, linking a period to three dates: the open date, the rep
 * close date and the asm close date.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class CyclePlanTemplate : BaseObject
{
    public CyclePlanTemplate()
    {
        BeTypeNumber = 212;
    }

    public virtual Period Period { get; set; }
    public virtual DateTime OpenDate { get; set; }
    public virtual DateTime RepCloseDate { get; set; }
    public virtual DateTime AsmCloseDate { get; set; }
}
