/*
 * Group kinds: person, institution, either of those, or others.
 */
namespace Dalnetix.Common.Service.Contract
{
    public enum GroupType
    {
        Person = 0,
        Institution = 1,
        PersonOrInstitution = 2,
        Others = 3
    }
}
