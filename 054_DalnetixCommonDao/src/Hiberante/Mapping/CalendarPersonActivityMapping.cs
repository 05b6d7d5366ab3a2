/*
 * Subclass map used for activity rows with discriminator 10. It reads ID_0001_REFBE as a Person
 * and ID_0001_RELBE1 as a Workplace, and both load lazily.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{

    public class CalendarPersonActivityMapping : SubclassMap<CalendarPersonActivity>
    {
        public CalendarPersonActivityMapping()
        {
            this.LazyLoad();
            _ = this.Map(x => x.Relbe1Type).Column("ID_0002_RELBE1");
            _ = this.References(x => x.Person)
              .Class(typeof(Person))
              .Column("ID_0001_REFBE").LazyLoad()
              .Fetch.Select();
            // RELBE1 holds a workplace here, but an address in the institution subclass.
            _ = this.References(x => x.Workplace)
               .Class(typeof(Workplace))
               .Column("ID_0001_RELBE1").LazyLoad()
               .Fetch.Select();
            this.DiscriminatorValue(10);
        }
    }
}
