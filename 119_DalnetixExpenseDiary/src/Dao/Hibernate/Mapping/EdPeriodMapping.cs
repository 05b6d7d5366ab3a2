/*
 * Maps EdPeriod to dbo T3001_EDPERIOD. A period holds a title, four dates stored through
 * UtcDateTimeTypeWithConversion, a status, a sort field and the diaries that refer to it.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdPeriodMapping : BaseMap<EdPeriod>
    {
        public EdPeriodMapping() : base(3001, Cluster.VersionId_1, true, true)
        {
            Table("`T3001_EDPERIOD`");

            Schema("dbo");

            Map(x => x.Title, "TITLE_3001");

            Map(x => x.DateStart, "DATESTART_3001")
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.DateEnd, "DATEEND_3001")
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.DateWarn, "DATEWARN_3001")
                .CustomType<UtcDateTimeTypeWithConversion>();

            Map(x => x.DateClose, "DATECLOSE_3001")
                .CustomType<UtcDateTimeTypeWithConversion>();

            // Status here is a plain mapped value with no custom type, unlike the statuses of
            // ExpenseDiary and EdEntry.
            Map(x => x.Status, "STATUS_3001");

            Map(x => x.Sorder, "SORDER_3001");

            // The bag is inverse, so ExpenseDiary's Period reference on ID_3001_PERIOD owns the
            // link. A diary appears in this bag only once its Period is set and saved.
            HasMany(x => x.Diaries)
                .KeyColumn("ID_3001_PERIOD")
                .Inverse()
                .Fetch.Select()
                .AsBag();
        }
    }
}
