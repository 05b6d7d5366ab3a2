/*
 * Defines two enums with identical names and numbers; converting between them needs an explicit
 * cast.
 */
namespace welvolor.dalnetix.Core.Values
{
    public enum State
    {
        Default = 0,
        New = 1,
        Updated = 2,
        Deleted = 3,
    }

    public enum VOStates
    {
        Default = 0,
        New = 1,
        Updated = 2,
        Deleted = 3,
    }
}
