/*
 * Subclass map used for CalendarActivity rows whose ID_0002_REFBE is 12. It reads the row's REFBE
 * id as an Institution and its RELBE1 id as an Address, and both load lazily.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{

    public class CalendarInstitutionActivityMapping : SubclassMap<CalendarInstitutionActivity>
    {
        public CalendarInstitutionActivityMapping()
        {
            this.LazyLoad();
            _ = this.Map(x => x.Relbe1Type).Column("ID_0002_RELBE1");
            // ID_0001_REFBE is shared with the person and user subclasses. The discriminator alone
            // decides that here it holds an institution id.
            _ = this.References(x => x.Institution)
                .Class(typeof(Institution))
                .Column("ID_0001_REFBE").LazyLoad()
                .Fetch.Select();
            _ = this.References(x => x.Address)
               .Class(typeof(Address))
               .Column("ID_0001_RELBE1").LazyLoad()
               .Fetch.Select();
            this.DiscriminatorValue(12);
        }
    }
}
