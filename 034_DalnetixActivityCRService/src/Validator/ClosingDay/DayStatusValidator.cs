/*
 * Decides whether the requested day is still open for closing. It prefers a DaySummaryDto passed
 * in the context params under "daysummary", and otherwise asks the calendar service for one. When
 * no summary exists, it compares the day with the last closed date instead. The outcome goes to
 * ProcessActions and is returned. When the When condition is false, nothing runs and the result is
 * true.
 */
using System.Collections.Generic;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class DayStatusValidator : BaseValidator
    {
        public ICalendarService CalendarService { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            DaySummaryDto dataContext = validationContext as DaySummaryDto;
            bool result = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                DaySummaryDto daySummary = null;
                object returnedObject = null;

                // An entry of another type is treated as absent.
                if (contextParams.TryGetValue("daysummary", out returnedObject))
                {
                    daySummary = returnedObject as DaySummaryDto;
                }
                if (daySummary == null)
                {
                    daySummary = CalendarService.GetDaySummary(dataContext.Day, dataContext.Owner, false);

                    if (daySummary != null)
                    {
                        if (daySummary.IsClosed)
                        {
                            result = false;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else if (!dataContext.LastClosedDate.HasValue)
                    {
                        // The fetched date is stored on the context, so later validators share it.
                        dataContext.LastClosedDate = CalendarService.GetLastClosedDay().Day;

                        // For example, with the last closed date on the 10th, Day on the 10th
                        // fails and Day on the 11th passes.
                        if (dataContext.LastClosedDate >= dataContext.Day)
                        {
                            result = false;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        if (dataContext.LastClosedDate >= dataContext.Day)
                        {
                            result = false;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    // A supplied summary decides the outcome by its IsClosed flag alone; the last
                    // closed date is not consulted.
                    if (daySummary.IsClosed)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
    }
}
