/*
 * Maps EdEntryTrackingEntry to dbo T3015_EDENTRYTRACKINGENTRY and joins each row to its EdEntry, a
 * Car and a TrackingValue in the same query. Its EdEntry reference on ID_3002_EDENTRY is the
 * owning side of EdEntry's inverse EdEntryTrackingEntry bag, so setting it is what attaches a
 * tracking entry to an expense entry.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using EDG = Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;
using TDG = Dalnetix.TrackingDiary.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryTrackingEntryMapping : BaseMap<EdEntryTrackingEntry>
    {
        public EdEntryTrackingEntryMapping() : base(3015, Cluster.VersionId_1, true, true)
        {
            Table("`T3015_EDENTRYTRACKINGENTRY`");

            Schema("dbo");

            References(x => x.EdEntry)
                .Class(typeof(EDG.EdEntry))
                .Not.Nullable()
                .Column("ID_3002_EDENTRY")
                .Fetch.Join();

            // EdEntry and Car are both NOT NULL, so a tracking entry needs both set before saving.
            // TrackingValue has no such constraint and may stay null.
            References(x => x.Car)
                .Not.Nullable()
                .Class(typeof(Car))
                .Column("ID_3055_CAR")
                .Fetch.Join();

            Map(x => x.Value, "VALUE_3015");

            References(x => x.TrackingValue)
                .Class(typeof(TDG.TrackingValue))
                .Column("ID_3053_TRACKINGVALUE")
                .Fetch.Join();
        }
    }
}
