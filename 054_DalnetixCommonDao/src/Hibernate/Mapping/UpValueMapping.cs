/*
 * Maps UpValue as the 'UPGROUP_USER' subclass of the value hierarchy. It adds car, event, attendee
 * and discount ids plus period and product references.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
	public class UpValueMapping : SubclassMap<UpValue>
	{
		public UpValueMapping()
		{
			LazyLoad();
			Map(x => x.CarId).Column("ID_3055_CAR");
			Map(x => x.EventId).Column("ID_0220_EVENT");
			Map(x => x.EventAttendeeId).Column("ID_0230_EVENTATTENDEE");
			Map(x => x.G2NDiscountId).Column("ID_0680_G2N_DISCOUNT");

			References(x => x.Period).Column("ID_3800_PERIOD").Class(typeof(Period)).Fetch.Select();
			References(x => x.Product).Column("ID_0600_PRODUCT").Class(typeof(Common.Domain.Product)).Fetch.Select();
			// This value must equal the UpValueBase formula's output for rows whose
			// ID_3002_EDENTRY is null. Changing either side alone stops those rows from loading as
			// UpValue.
			DiscriminatorValue("UPGROUP_USER");
		}
	}
}
