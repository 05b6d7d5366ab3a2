/*
 * Maps DiaryReopen rows to the diary they reopen, with the ReopenedTo limit that the diary queries
 * compare against a date.
 */
using System;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class DiaryReopenMapping : BaseMap<DiaryReopen>
    {
        public DiaryReopenMapping()
            : base(3016, caching: true)
        {
            Table("`T3016_DIARYREOPEN`");
            Schema("dbo");
            // Fetch.Join loads the owning diary in the same SQL query as the reopen.
            References(x => x.ExpenseDiary).Class(typeof(Contract.Domain.ExpenseDiary)).Column("ID_3000_EXPENSEDIARY").Fetch.Join();
            Map(x => x.TrackingDiary, "ID_3050_TRACKINGDIARY");
            Map(x => x.ReopenedTo, "REOPENEDTO_3016").Not.Nullable().CustomType<UtcDateTimeTypeWithConversion>();
        }
    }
}
