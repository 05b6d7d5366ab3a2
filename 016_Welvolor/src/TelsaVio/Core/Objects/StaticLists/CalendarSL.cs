/*
 * Answers holiday and working-day questions from a shared instance, caching the holiday dates and
 * a working flag for each weekday. When BaseVO.DisableStaticLists is set, every query goes
 * straight to ScheduleDayBO or the calendar service instead.
 */
using System;
using Dalnetix.Core;
using Dalnetix.ActivityCR.Service.Contract;

namespace TelsaVio.Core.Objects.StaticLists
{

    public class CalendarSL
    {
        private CalendarSL()
        {
            if (!TelsaVio.Core.Values.BaseVO.DisableStaticLists)
            {
                reload();
            }
        }

        private static ICalendarService CalendarService => ServiceLocator.Locator.Get<ICalendarService>("CalendarService");

        public static readonly TelsaVio.Core.Objects.StaticLists.CalendarSL Instance = new TelsaVio.Core.Objects.StaticLists.CalendarSL();

        private System.DateTime[] _vacHolDays;
        /// <summary>
        /// One slot per DayOfWeek, with Sunday at 0; null means that weekday has not been asked
        /// yet.
        /// </summary>
        private bool?[] _workingDays = new bool?[7];

        public System.DateTime[] VacationsAndHolidays
        {
            get
            {
                if (TelsaVio.Core.Values.BaseVO.DisableStaticLists)
                {
                    return ScheduleDayBO.getHolidayAndVacationDates();
                }
                return _vacHolDays;
            }
        }

        public bool IsVacationOrHoliday(System.DateTime pDate)
        {
            // The match uses DateTime equality, so a date with a time part only matches an entry
            // with that exact time.
            return (TelsaVio.Core.Values.BaseVO.DisableStaticLists ? ScheduleDayBO.getHolidayAndVacationDates(pDate, pDate) : VacationsAndHolidays).Contains(pDate);
        }

        public bool IsWorkingDay(System.DateTime pDate)
        {
            if (TelsaVio.Core.Values.BaseVO.DisableStaticLists)
            {
                return CalendarService.IsWorkingDay(pDate);
            }

            // The ref lets the answer be stored back into the array slot. The cache is per
            // weekday, so once the first Monday is answered, every Monday gets that answer
            // whatever its date.
            ref bool? state = ref _workingDays[(int)pDate.DayOfWeek];
            if (state.HasValue)
            {
                return state.Value;
            }

            state = CalendarService.IsWorkingDay(pDate.DayOfWeek);
            return state.Value;
        }

        public void reload()
        {
            _vacHolDays = ScheduleDayBO.getHolidayAndVacationDates();
            // A new array drops the cached weekday answers.
            _workingDays = new bool?[7];
        }
    }

}
