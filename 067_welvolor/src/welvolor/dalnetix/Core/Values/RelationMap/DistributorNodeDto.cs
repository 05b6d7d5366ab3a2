/*
 * Relation-map node for a distributor, wrapping a DistributorVO built from the given id and name
 * so that Label and Id read through it.
 */
using Dalnetix.Core.Dto;
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class DistributorNodeDto : GeneralNodeDto
    {
        public DistributorNodeDto(Guid id, string name)
        {
            this.Distributor = new DistributorVO(id) { Name = name };
        }

        public DistributorVO Distributor { get; private set; }

        public override string Label { get { return Distributor.Name; } }
        public override Guid Id { get { return this.Distributor.Id; } }

        public override GeneralNodeDto Clone()
        {
            // The clone gets Relation, Importance and Rating but an empty Connections collection.
            var toReturn = new DistributorNodeDto(Id, Label);
            base.Clone(toReturn);
            return toReturn;
        }
    }
}
