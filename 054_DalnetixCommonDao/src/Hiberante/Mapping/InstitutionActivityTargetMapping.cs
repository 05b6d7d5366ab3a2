/*
 * Maps InstitutionActivityTarget as a lazily loaded subclass chosen by the discriminator value
 * INSTITUTION; it adds a reference to an Institution through ID_0012_INSTITUTION.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class InstitutionActivityTargetMapping : SubclassMap<InstitutionActivityTarget>
    {
        public InstitutionActivityTargetMapping()
        {
            LazyLoad();

            References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").LazyLoad().Fetch.Select();

            DiscriminatorValue("INSTITUTION");
        }
    }
}
