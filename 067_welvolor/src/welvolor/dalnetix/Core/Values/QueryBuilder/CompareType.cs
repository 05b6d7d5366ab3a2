/*
 * Lists comparison operators, numbered implicitly from Equal at 0 to Contains at 10, so reordering
 * them changes stored numbers.
 */
namespace welvolor.dalnetix.Core.Values.QueryBuilder
{
    /// <summary>
    /// List of possible comparing options.
    /// </summary>
    public enum CompareType
    {
        Equal,
        NotEqual,
        LessThan,
        LessOrEqual,
        Greater,
        GreaterOrEqual,
        ValueMatch,
        ValueDoesntMatch,
        ValueExactMatch,
        ValueExactDoesntMatch,
        Contains
    }
}
