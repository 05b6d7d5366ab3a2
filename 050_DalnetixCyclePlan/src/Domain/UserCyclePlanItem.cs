/*
 * Persistent entity, type number 214, for one line of a user plan, holding current and proposed
 * rating and frequency, a status and a note.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.CyclePlan.Domain;

public class UserCyclePlanItem : BaseObject
{
    public UserCyclePlanItem()
    {
        BeTypeNumber = 214;
    }

    public virtual UserCyclePlan UserCyclePlan { get; set; }
    /// <summary>
    /// CreateDtoExt reads Person first and falls back to Institution, so the target is one of these
    /// two.
    /// </summary>
    public virtual Person Person { get; set; }
    public virtual Institution Institution { get; set; }
    public virtual DfItem Rating { get; set; }
    public virtual string CurrentRating { get; set; }
    public virtual string ProposedRating { get; set; }
    public virtual decimal CurrentFreq { get; set; }
    public virtual decimal? ProposedFreq { get; set; }
    public virtual DramerexType Status { get; set; }
    public virtual string Note { get; set; }
}
