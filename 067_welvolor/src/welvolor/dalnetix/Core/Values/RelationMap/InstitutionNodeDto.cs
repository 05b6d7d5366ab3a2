/*
 * Relation-map node for an institution, wrapping an InstitutionVO built from the id and name, so
 * Label returns its CompanyName.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class InstitutionNodeDto : GeneralNodeDto
    {
        public InstitutionNodeDto(Guid id, string name)
        {
            this.Institution = new InstitutionVO(id) { CompanyName = name };
        }

        public InstitutionVO Institution { get; private set; }

        public override string Label { get { return Institution.CompanyName; } }
        public override Guid Id { get { return this.Institution.Id; } }
        public override GeneralNodeDto Clone()
        {
            // Rebuilds from Id and Label, then base.Clone copies Relation, Importance and Rating;
            // connections are not copied.
            var toReturn = new InstitutionNodeDto(this.Id, this.Label);
            base.Clone(toReturn);
            return toReturn;
        }
    }
}
