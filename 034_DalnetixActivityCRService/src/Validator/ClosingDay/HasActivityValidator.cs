/*
 * Walks each day after the last closed date up to the requested day. It fails on the first working
 * day that has no activities and is not marked as a holiday or vacation in the calendar. A missing
 * last closed date is fetched and stored on the context.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class HasActivityValidator : BaseSimpleValidator
    {
        public ICalendarService CalendarService { get; set; }

        public ICalendarDao CalendarDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;

            if (!validationContext.LastClosedDate.HasValue)
            {
                validationContext.LastClosedDate = CalendarService.GetLastClosedDay().Day;
            }
            var currentDate = validationContext.LastClosedDate.Value;
            Calendar calendarElem = null;

            do
            {
                currentDate = currentDate.AddDays(1);
                var daySummary = CalendarService.GetDaySummary(currentDate, validationContext.Owner, false);
                calendarElem = CalendarDao.FindByDate(currentDate);

                // A day passes if it has activities, is not a working day, or has a calendar entry
                // flagged as a holiday or vacation. A missing summary counts as having no
                // activities.
                if ((daySummary == null || !daySummary.HasActivities) && CalendarService.IsWorkingDay(currentDate))
                {
                    if (calendarElem == null || (calendarElem.IsHoliday == 0 && calendarElem.IsVacation == 0))
                    {
                        return false;
                    }
                }
            } while (validationContext.Day > currentDate);

            return true;
        }
    }
}
