/*
 * One outgoing edge of a relation-map node, holding only the target node.
 */
namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class RelationshipDto
    {
        public GeneralNodeDto Target { get; set; }
    }
}
