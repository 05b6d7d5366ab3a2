/*
 * Subclass map for activity rows whose discriminator column is NULL. NHibernate treats the value
 * "null" as "column is NULL", not as the text null.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{

    public class CalendarMultitargetActivityMapping : SubclassMap<CalendarMultitargetActivity>
    {
        public CalendarMultitargetActivityMapping()
        {
            this.LazyLoad();
            _ = this.Map(x => x.Relbe1Type).Column("ID_0002_RELBE1");
            this.DiscriminatorValue("null");
        }
    }
}
