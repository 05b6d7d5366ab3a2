/*
 * Maps RepManagerRelation as the REPMANAGER subclass, reading a rep and a manager Person from the
 * same A and B columns that InstitutionChain uses.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class RepManagerRelationMapping : SubclassMap<RepManagerRelation>
    {
        public RepManagerRelationMapping()
        {
            // The rep comes from column B and the manager from column A, and ReadOnly means
            // neither is ever written back.
            References(x => x.Rep)
                    .Class<Person>()
                    .Column("ID_0001_B")
                    .Fetch.Select()
                    .ReadOnly();
            References(x => x.Manager)
                    .Class<Person>()
                    .Column("ID_0001_A")
                    .Fetch.Select()
                    .ReadOnly();
            DiscriminatorValue("REPMANAGER");
        }
    }
}
