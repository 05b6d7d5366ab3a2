/*
 * Adds a holiday marker to the day summary: Process asks the calendar service for holidays on the
 * current day and, when there is one, appends a HOLIDAY_NAME entry to data.Result.
 */
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service;

public class HolidayDaySummaryAction: DaySummaryAction
{
    public ICalendarService CalendarService { get; set; }

    /// <summary>
    /// In responsible days there can be holidays defined, which are marked on the summary.
    /// </summary>
    public override bool Process(ref DaySummaryContextDto data)
    {
        var day = data.CurrentDate;
        var holidays = CalendarService.ListHolidays(day, day);
        if (holidays.Any())
        {
            // With several holidays on the same day only the first returned name is shown.
            var summaryDto = new KeyTypedValueDto
            {
                Key = "HOLIDAY_NAME",
                Name = holidays.First().Name,
                Sorder = 1,
            };
            
            data.Result.Add(summaryDto);
        }

        return true;
    }
}
