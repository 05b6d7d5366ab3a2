/*
 * Maps Calendar to T0203_CALENDAR. Each row is one date, stored through the UTC conversion type,
 * with a caption, holiday and vacation flags and a name.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class CalendarMapping : BaseMap<Calendar>
    {
        public CalendarMapping() : base(203, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0203_CALENDAR`");
            this.Schema("dbo");
            // The date goes through the same UTC conversion type used for the activity dates.
            _ = this.Map(x => x.Date).Column("DATE_0203").CustomType<UtcDateTimeTypeWithConversion>();
            _ = this.Map(x => x.Caption).Column("CAPTION_0203");
            _ = this.Map(x => x.IsHoliday).Column("ISHOLIDAY_0203");
            _ = this.Map(x => x.IsVacation).Column("ISVACATION_0203");
            _ = this.Map(x => x.PersName).Column("PERSNAME_0203");
        }
    }
}
