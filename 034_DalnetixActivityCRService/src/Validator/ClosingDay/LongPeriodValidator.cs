/*
 * Fails when the requested day lies MaxDayCount or more days after the last closed date, with a
 * default of 60. On failure it sets the interrupt flag in the context params.
 */
using System.Collections.Generic;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class LongPeriodValidator : BaseValidator
    {
        public ICalendarService CalendarService { get; set; }

        private int _maxDayCount = 60;

        public int MaxDayCount
        {
            get
            {
                return _maxDayCount;
            }

            set
            {
                _maxDayCount = value;
            }
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                DaySummaryDto daySummary = validationContext as DaySummaryDto;

                if (!daySummary.LastClosedDate.HasValue)
                {
                    daySummary.LastClosedDate = CalendarService.GetLastClosedDay().Day;
                }

                // Counts whole days of the gap: with MaxDayCount 60, a gap of 59 days passes and a
                // gap of 60 fails.
                result = (daySummary.Day - daySummary.LastClosedDate.Value).Days < MaxDayCount;

                if (!result)
                {
                    // The interrupt entry is set only on failure and is never cleared here, so it
                    // stays in contextParams for the caller.
                    contextParams["interrupt"] = true;
                }

                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
    }
}
