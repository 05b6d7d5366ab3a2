/*
 * Maps InstitutionActivity as a lazily loaded subclass that shares its base class's table; rows
 * with discriminator value 12 become this type.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class InstitutionActivityMapping : SubclassMap<InstitutionActivity>
    {
        public InstitutionActivityMapping()
        {
            LazyLoad();

            Map(x => x.Relbe1Type).Column("ID_0002_RELBE1");
            References(x => x.Institution).Class(typeof(Institution)).Column("ID_0001_REFBE").LazyLoad().Fetch.Select();
            // Address is read from the ID_0001_RELBE1 id, while Relbe1Type above holds the
            // matching ID_0002_RELBE1 type column.
            References(x => x.Address).Class(typeof(Address)).Column("ID_0001_RELBE1").LazyLoad().Fetch.Select();

            DiscriminatorValue(12);
        }
    }
}
