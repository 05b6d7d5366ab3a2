/*
 * Enums for a plan item's change state and for whether a target is a person or an institution.
 */
namespace Dalnetix.CyclePlan.Contract.Dto
{
    public enum PlanItemStatus
    {
        Unknown,
        New,
        Updated,
        Removed,
        Approved,
        Rejected
    }

    public enum PlanType
    {
        Person = 0,
        Institution = 1
    }
}
