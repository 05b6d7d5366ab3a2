/*
 * Fails when any activity passed in the context params under "activities" ends on a date after the
 * requested day, comparing date parts only. A missing or wrongly typed list throws
 * ArgumentNullException. When the When condition is false, nothing is checked and the result is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class MultidayActivityValidator : BaseValidator
    {
        public ICalendarService CalendarService { get; set; }

        protected bool ValidateDay(DaySummaryDto objectToValidate, IList<ActivitySimpleDto> actlist)
        {
            DaySummaryDto validationContext = objectToValidate;

            // Time of day is ignored: an activity ending at 23:59 on the requested day passes, and
            // one ending at 00:00 the next day fails.
            ActivitySimpleDto longActivity = actlist.FirstOrDefault(x => x.DateTo.Date > validationContext.Day.Date);

            if (longActivity != null)
            {
                if (longActivity.DateTo.Date > validationContext.Day.Date)
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                DaySummaryDto daySummary = validationContext as DaySummaryDto;

                IList<ActivitySimpleDto> activities = null;
                object returnedObject = null;

                if (contextParams.TryGetValue("activities", out returnedObject))
                {
                    activities = returnedObject as IList<ActivitySimpleDto>;
                }
                // The caller must supply the list; nothing is fetched here.
                if (activities == null)
                {
                    throw new ArgumentNullException();
                }

                result = ValidateDay(daySummary, activities);
                // ProcessActions receives the outcome before it is returned.
                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
    }
}
