/*
 * Ranks relation map nodes from Unknown at 0 up to Important at 3.
 */
namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public enum NodeRating
    {
        Unknown = 0,
        Low = 1,
        Medium = 2,
        Important = 3
    }
}
