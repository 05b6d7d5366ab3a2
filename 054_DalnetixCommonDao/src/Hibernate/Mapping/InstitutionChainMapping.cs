/*
 * Maps InstitutionChain as a subclass whose rows hold the ACHAINPROVIDERBMEMBE discriminator
 * value, reading both the chain and its member Institution from the A and B columns.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class InstitutionChainMapping : SubclassMap<InstitutionChain>
    {
        public InstitutionChainMapping()
        {
            // ReadOnly keeps both references out of inserts and updates, so a new value set on
            // Chain or ChainMember is never saved.
            References(x => x.Chain)
                    .Class<Institution>()
                    .Column("ID_0001_A")
                    .Fetch.Select()
                    .ReadOnly();
            References(x => x.ChainMember)
                    .Class<Institution>()
                    .Column("ID_0001_B")
                    .Fetch.Select()
                    .ReadOnly();
            DiscriminatorValue("ACHAINPROVIDERBMEMBE");
        }
    }
}
