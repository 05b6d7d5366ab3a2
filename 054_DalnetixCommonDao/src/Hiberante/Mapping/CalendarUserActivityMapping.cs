/*
 * Subclass map used for activity rows with discriminator 90, where ID_0001_REFBE holds a User.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{

    public class CalendarUserActivityMapping : SubclassMap<CalendarUserActivity>
    {
        public CalendarUserActivityMapping()
        {
            // No LazyLoad is set here, unlike the sibling maps, so the default laziness applies to
            // this reference.
            _ = this.References(x => x.User)
                .Class(typeof(User))
                .Column("ID_0001_REFBE")
                .Fetch.Select();
            this.DiscriminatorValue(90);
        }
    }
}
