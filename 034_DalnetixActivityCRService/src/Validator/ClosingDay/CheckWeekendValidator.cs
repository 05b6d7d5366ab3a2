/*
 * Moves LastClosedDate on the context forward to the first working day that the calendar does not
 * mark as a holiday or vacation. It fails when that day falls before the requested day. The moved
 * date stays on the object, so validators run later on the same object see it.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class CheckWeekendValidator : BaseSimpleValidator
    {
        public IManageActivityService ActivityService { get; set; }

        public ICalendarService CalendarService { get; set; }
        
        public ICalendarDao CalendarDao { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;

            if (!validationContext.LastClosedDate.HasValue)
            {
                validationContext.LastClosedDate = CalendarService.GetLastClosedDay().Day;
            }

            Calendar calendarElem = null;

            // For example, with the last closed date on a Friday, Saturday and Sunday not working
            // days, and Monday a holiday, the loop stops on Tuesday; closing Wednesday then fails.
            do
            {
                validationContext.LastClosedDate = validationContext.LastClosedDate.Value.AddDays(1);
                calendarElem = CalendarDao.FindByDate(validationContext.LastClosedDate.Value);
            }
            while ((!CalendarService.IsWorkingDay(validationContext.LastClosedDate.Value)) || (calendarElem != null && (calendarElem.IsHoliday > 0 || calendarElem.IsVacation > 0)));

            if (validationContext.LastClosedDate.Value < validationContext.Day)
            {
                return false;
            }
            return true;
        }
    }
}
