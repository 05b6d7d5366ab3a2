/*
 * Base for relation-map nodes: each subclass supplies Id, Label and Clone, and the base holds
 * relation flags, importance, rating and outgoing connections. Nodes are equal when their runtime
 * types match and their Ids are equal, and they hash by Id. CreateFilteredCopy walks the
 * connections recursively to build a trimmed copy of the graph to a fixed depth, leaving the
 * source nodes unchanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public abstract class GeneralNodeDto
    {
        public GeneralNodeDto()
        {
            // Each node starts with its own empty collection; the subclass Clone methods rely on
            // this, so copies never share connections with the original.
            Connections = new ObservableCollection<RelationshipDto>();
        }

        public RelationType Relation { get; set; }

        public double Importance { get; set; }

        public ObservableCollection<RelationshipDto> Connections { get; set; }

        public abstract string Label { get; }

        public NodeRating Rating { get; set; }

        public abstract Guid Id { get; }

        public abstract GeneralNodeDto Clone();

        protected bool Equals(GeneralNodeDto other)
        {
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A PersonNodeDto and a UserNodeDto with the same Id are unequal here, though their
            // hash codes match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((GeneralNodeDto)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Copies only the scalar fields; Connections stays the copy's own empty collection.
        /// </summary>
        protected void Clone(GeneralNodeDto copy)
        {
            copy.Relation = Relation;
            copy.Importance = Importance;
            copy.Rating = Rating;
        }

        public virtual GeneralNodeDto CreateFilteredCopy(string label, RelationType relation, int level)
        {
            var clone = Clone();

            // level counts remaining hops: 0 returns a lone copy, 2 returns the node, its matching
            // targets and their matching targets. The depth limit also ends recursion on cyclic
            // connections.
            if (level > 0)
            {
                // An empty or blank label matches all targets; otherwise the match is ordinal and
                // case sensitive. All and None disable the relation filter; other values match
                // any shared flag bit.
                var resultSelector = Connections.Where(n => (string.IsNullOrWhiteSpace(label) || n.Target.Label.Contains(label))
                                                            && (relation == RelationType.All || relation == RelationType.None
                                                                || (n.Target.Relation & relation) != 0));

                foreach (var item in resultSelector)
                {
                    var child = item.Target.CreateFilteredCopy(label, relation, level - 1);
                    clone.Connections.Add(new RelationshipDto { Target = child });
                }
            }
            return clone;
        }
    }
}
