/*
 * Contract for calendar queries and day closing. It covers working and non-working days, holidays,
 * per-user day summaries, route waypoints and detail data over date ranges, and it exposes the
 * settings these use. Several lookups take an optional user id that defaults to null.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Settings;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    public interface ICalendarService
    {
        /// <summary>
        /// Closing returns a list of day summaries rather than one, and takes geo audit data for
        /// the operation.
        /// </summary>
        IList<DaySummaryDto> CloseDay(DateTime date, GeoAuditInfoDto audit);
        OperationResultDto ValidateDay(DateTime date, Guid? owner);
        DaySummaryDto GetLastClosedDay(Guid? user = null);
        DaySummaryDto GetFirstOpenDay(Guid? user = null);
        /// <summary>
        /// Two overloads: one checks a full date, the other only a weekday.
        /// </summary>
        bool IsWorkingDay(DateTime date);
        bool IsWorkingDay(DayOfWeek dayOfWeek);
        IList<DayOfWeek> ListNonWorkingDays();
        /// <summary>
        /// Both bounds default to null, so callers may leave out either end of the range.
        /// </summary>
        IList<HolidayDto> ListHolidays(DateTime? from = default, DateTime? to = default);
        DayOfWeek? FirstWorkingDay();
        /// <summary>
        /// bypasscache defaults to false and lastClosedDay to null; the waypoint variant below
        /// needs bypasscache passed explicitly.
        /// </summary>
        DaySummaryDto GetDaySummary(DateTime dateTime, Guid userid, bool detail, bool bypasscache = false, DateTime? lastClosedDay = null);
        WayPointCollection GetDaySummaryWaypoints(DateTime dateTime, Guid userid, bool detail, bool bypasscache);
        DateRangeDetailDto GetDateRangeDetail(DateTime from, DateTime to);
        CalendarSettings Settings { get; }
        IUserStartDateSettings UserStartDateSettings { get; }
        IList<OrderedKeyNameWithMetaDto> CalendarDetailDataTypes();
        CalendarDetailDto CalendarDetail(DateTime dateFrom, DateTime dateTo, IList<string> dataTypeKeys, Guid? user = null);
        bool IsHoliday(DateTime date);
    }
}
