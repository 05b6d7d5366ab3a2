/*
 * Maps the CalendarActivity hierarchy read-only from vw_T0200_ACTIVITY. One table holds all
 * subclasses. The value of ID_0002_REFBE picks which subclass map (person, institution, user or
 * multitarget) NHibernate builds for each row. Dates go through a UTC conversion type. The
 * results, log and target collections load lazily, while states are joined in with the activity.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CalendarActivityMapping : BaseMap<CalendarActivity>
    {
        public CalendarActivityMapping() : base(200, Cluster.VersionId_1, true, false)
        {
            this.Table("`vw_T0200_ACTIVITY`");
            // A read-only class mapping makes NHibernate skip inserts and updates for these
            // entities, so changes made through this mapping are not saved.
            this.ReadOnly();
            this.Schema("dbo");
            _ = this.Map(x => x.ActivityNote).Column("ACTNOTE_0200");
            _ = this.Map(x => x.ActivityRepStatus).CustomType<DescribedEnumIgnoreStringUpperType<ActivityRepStatus>>()
                .Column("ACTREPSTATUS_0200");
            _ = this.Map(x => x.Closed).Column("CLOSED_0200");
            _ = this.Map(x => x.Completed).Column("COMPLETED_0200");
            _ = this.Map(x => x.DateClosed).Column("DATECLOSED_0200").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.Map(x => x.DateFrom).Column("DATEFROM_0200").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.Map(x => x.DateTo).Column("DATETO_0200").CustomType<UtcDateTimeTypeWithConversion>();
            // Date reads DATE_0201, the only column here with a different number suffix.
            _ = this.Map(x => x.Date).Column("DATE_0201").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.Map(x => x.PlanActivityId).Column("ID_0200_PLAN_ACTIVITY");
            _ = this.Map(x => x.PlanNote).Column("PLANNOTE_0200");
            _ = this.Map(x => x.RelBe2).Column("ID_0001_RELBE2");
            _ = this.Map(x => x.Relbe2Type).Column("ID_0002_RELBE2");
            _ = this.Map(x => x.TimeEnd).Column("TIMEEND_0200").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.Map(x => x.TimeRange).CustomType<DescribedEnumStringType<ActivityTimeRange>>().Column("TIMERANGE_0200");
            _ = this.Map(x => x.TimeStart).Column("TIMESTART_0200").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.References(x => x.ActivityType).Class(typeof(DramerexType)).Column("ID_0023_ACTTYPE").Fetch.Select();
            _ = this.References(x => x.Geounit).Class(typeof(GeoUnit)).Column("ID_0110_GEOUNIT").Fetch.Select();
            // Owner is declared not-null, so every row is expected to carry ID_0001_OWNER.
            _ = this.References(x => x.Owner).Class(typeof(User)).Not.Nullable().Column("ID_0001_OWNER").Fetch.Select();
            _ = this.References(x => x.Specialization).Class(typeof(Specialization)).Column("ID_1001_SPECIALIZATION").Fetch.Select();
            // Results are keyed on the owner column, not on the activity id as the other
            // collections are, so they gather rows by the activity's owner.
            _ = this.HasMany(x => x.Results).KeyColumn("ID_0001_OWNER")
                .AsBag().LazyLoad().Fetch.Select();
            _ = this.HasMany(x => x.Log).KeyColumn("ID_0200_ACTIVITY")
                .AsBag().LazyLoad().Fetch.Select();
            // States are fetched by an outer join with no lazy loading, so they arrive in the same
            // query as the activity.
            _ = this.HasMany(x => x.States).KeyColumn("ID_0200_ACTIVITY")
                .AsBag().Fetch.Join();
            _ = this.HasMany(x => x.Targets).KeyColumn("ID_0200_ACTIVITY")
             .AsBag().LazyLoad().Fetch.Select();

            // Each subclass map sets its own value for this column: 10 for person, 12 for
            // institution, 90 for user, and null for multitarget.
            _ = this.DiscriminateSubClassesOnColumn("ID_0002_REFBE");
            _ = this.Map(x => x.PercentageDuration).Column("PERCENTAGE_DURATION_0200");
        }
    }
}
