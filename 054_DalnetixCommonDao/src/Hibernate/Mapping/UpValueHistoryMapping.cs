/*
 * Maps UpValueHistory to its own table. A row carries the same kinds of data as an UpValue plus
 * the id of the value it records.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UpValueHistoryMapping : BaseMap<UpValueHistory>
    {
        public UpValueHistoryMapping()
            : base(143u, Cluster.VersionId_1, true, true)
        {
            Table("`T0143_UPVALUEHISTORY`");
            Schema("dbo");
            // UpValueId and the car, event, attendee and discount keys are mapped as raw ids, not
            // references. Loading a history row therefore loads none of those entities.
            Map(x => x.UpValueId).Column("ID_0142_UPVALUE");
            Map(x => x.CarId).Column("ID_3055_CAR");
            Map(x => x.EventId).Column("ID_0220_EVENT");
            Map(x => x.EventAttendeeId).Column("ID_0230_EVENTATTENDEE");
            Map(x => x.G2NDiscountId).Column("ID_0680_G2N_DISCOUNT");
            Map(x => x.Data).Column("ID_9140_DATA");
            Map(x => x.Note).Column("NOTE_0143");
            Map(x => x.Value).Column("VALUE_0143");

            // Period, Product, Item and Owner, by contrast, are many-to-one references. They use
            // the same column names as UpValueMapping and UpValueBaseMapping, and each loads by a
            // separate select.
            References(x => x.Period).Column("ID_3800_PERIOD").Class(typeof(Period)).Fetch.Select();
            References(x => x.Product).Column("ID_0600_PRODUCT").Class(typeof(Common.Domain.Product)).Fetch.Select();
            References(x => x.Item).Column("ID_0141_UPITEM").Class(typeof(UpItem)).Fetch.Select();
            References(x => x.Owner).Column("ID_0090_OWNER").Class(typeof(User)).Fetch.Select();
        }
    }
}
