/*
 * Relation-map node for a person, wrapping a PersonVO whose PrintName comes from the constructor
 * argument and is marked as overridden; Label returns that PrintName.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.RelationMap
{
    public class PersonNodeDto : GeneralNodeDto
    {
        public PersonNodeDto(Guid id, string printName)
        {
            this.Person = new PersonVO(id) { PrintName = printName, IsPrintNameOverriden = true };
        }          
        public PersonVO Person { get; private set; }
        public override string Label { get { return Person.PrintName; } }

        public override Guid Id { get { return this.Person.Id; } }

        public override GeneralNodeDto Clone()
        {
            // The clone passes Label back as printName, so it gets an equally flagged PersonVO;
            // connections are not copied.
            var toReturn = new PersonNodeDto(this.Id, this.Label);
            base.Clone(toReturn);
            return toReturn;            
        }
    }
}
