/*
 * Maps the Activity entity onto the quoted dbo table T0200_ACTIVITY, whose columns carry the
 * suffix 0200, the same number passed to the base constructor. Date and time columns go through
 * the custom UTC date-time type. References to types, geo units, users and specializations are
 * each loaded by a separate select. Rows are split into subclasses by the ID_0002_REFBE value. The
 * state, state log and target rows point back here through ID_0200_ACTIVITY, which their own
 * mappings also map as an Activity reference.
 */
using System;
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Dao.Hibernate.Mapping;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ActivityMapping : BaseMap<Activity>
    {
        public ActivityMapping()
            : base(200)
        {
            Table("`T0200_ACTIVITY`");
            Schema("dbo");
            Map(x => x.ActivityNote, "ACTNOTE_0200");
            Map(x => x.ActivityRepStatus, "ACTREPSTATUS_0200").CustomType<DescribedEnumIgnoreStringUpperType<ActivityRepStatus>>();
            Map(x => x.Closed, "CLOSED_0200");
            Map(x => x.Completed, "COMPLETED_0200");
            Map(x => x.DateClosed, "DATECLOSED_0200").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.DateFrom, "DATEFROM_0200").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.DateTo, "DATETO_0200").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.PlanActivityId, "ID_0200_PLAN_ACTIVITY");
            Map(x => x.PlanNote, "PLANNOTE_0200");
            Map(x => x.RelBe2, "ID_0001_RELBE2");
            Map(x => x.Relbe2Type, "ID_0002_RELBE2");
            Map(x => x.TimeEnd, "TIMEEND_0200").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.TimeRange, "TIMERANGE_0200").CustomType<DescribedEnumStringType<ActivityTimeRange>>();
            Map(x => x.TimeStart, "TIMESTART_0200").CustomType<UtcDateTimeTypeWithConversion>();
            References<DramerexType>(x => x.ActivityType).Class(typeof(DramerexType)).Column("ID_0023_ACTTYPE").Fetch.Select();
            References<GeoUnit>(x => x.Geounit).Class(typeof(GeoUnit)).Column("ID_0110_GEOUNIT").Fetch.Select();
            // Owner is the only reference here marked not-null, so an Activity cannot be saved
            // without one.
            References<User>(x => x.Owner).Class(typeof(User)).Not.Nullable().Column("ID_0001_OWNER").Fetch.Select();
            References<Specialization>(x => x.Specialization).Class(typeof(Specialization)).Column("ID_1001_SPECIALIZATION").Fetch.Select();
            HasMany<StdQnrResult>(x => x.Results).KeyColumn("ID_0001_OWNER").AsBag().LazyLoad().Fetch.Select();
            HasMany<ActivityStateLog>(x => x.Log).KeyColumn("ID_0200_ACTIVITY").AsBag().LazyLoad().Fetch.Select();
            // States is the only collection fetched by join instead of lazily, so loading an
            // activity also reads its state rows in the same query.
            HasMany<ActivityState>(x => x.States).KeyColumn("ID_0200_ACTIVITY").AsBag().Fetch.Join();
            // Inverse means the Activity reference in ActivityTargetMapping writes
            // ID_0200_ACTIVITY, so adding a target to this bag alone does not set that column.
            HasMany<ActivityTarget>(x => x.Targets).KeyColumn("ID_0200_ACTIVITY").AsBag().LazyLoad().Fetch.Select().Inverse();
            DiscriminateSubClassesOnColumn("ID_0002_REFBE");
            Map(x => x.PercentageDuration, "PERCENTAGE_DURATION_0200");
            Map(x => x.ContractId, "ID_3100_CONTRACT");
        }
    }
}
