/*
 * Rejects an activity whose start date falls on or before the owner's last closed calendar day, as
 * reported by CalendarService.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Core.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator
{
    public class FODValidator : BaseSimpleValidator
    {
        public ICalendarService CalendarService { get; set; }
        protected override bool Validate(object objectToValidate)
        {
            ActivityDto act = objectToValidate as ActivityDto;
            if (act == null)
            {
                // A questionnaire result has no activity of its own, so a DTO is built from its
                // Owner and checked the same way, and any other input fails.
                if (objectToValidate is Dalnetix.Common.Domain.StdQnrResult)
                {
                    Dalnetix.Common.Domain.StdQnrResult qnr = (Dalnetix.Common.Domain.StdQnrResult)objectToValidate;
                    act = ActivityExt.CreateDto(qnr.Owner); 
                }
            }
            if (act == null)
                return false;
            var lastClosedDay = CalendarService.GetLastClosedDay(act.OwnerId);
            // With the last closed day on the 10th, a DateFrom of the 10th at 14:00 gives 10 >= 10
            // and fails. A DateFrom on the 11th passes, as does an owner with no closed day.
            return !(lastClosedDay != null && lastClosedDay.Day >= act.DateFrom.Date);
        }

    }
}
