/*
 * Kinds of sharing target: Workplace is 0 and the default, Person is 1.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Queries;
public enum TargetType
{
    Workplace,
    Person
}
