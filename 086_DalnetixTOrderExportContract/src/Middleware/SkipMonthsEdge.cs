/*
 * Lets orders through only on a weekday morning before local noon that is not a calendar holiday.
 * The day of month must also be no later than NothingAfter, and today must not be before the
 * NthBusinessDay-th business day of the month; if any check fails, nothing is yielded. Being an
 * iterator, it runs these checks only when the result is first enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

public class SkipMonthsEdge : IOrderPreprocessor
{
    public ICalendarService CalendarService { get; set; }

    public int NthBusinessDay { get; set; }

    public int NothingAfter { get; set; }

    public List<Guid> ProductsOnlyOnMoTuWe { get; set; }


    public IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
    {
        if (DateTime.Now >= DateTime.Today.AddHours(12))
        {
            yield break;
        }

        if (DateTime.Today.DayOfWeek == DayOfWeek.Saturday
            || DateTime.Today.DayOfWeek == DayOfWeek.Sunday)
        {
            yield break;
        }

        if (CalendarService.IsHoliday(DateTime.Today.ToUtcKind()))
        {
            yield break;
        }

        var d = GetNthBusinessDay(NthBusinessDay, DateTime.Today.Date);

        // The cutoff is compared with the day number, so a NothingAfter of 10 blocks the 11th
        // onward.
        if (DateTime.Today.Day > NothingAfter)
        {
            yield break;
        }

        if (DateTime.Today.Date < d)
        {
            yield break;
        }

        // On Thursday and Friday an order is held back when any of its items has a product id in
        // ProductsOnlyOnMoTuWe.
        if (DateTime.Today.DayOfWeek == DayOfWeek.Thursday || DateTime.Today.DayOfWeek == DayOfWeek.Friday)
        {
            orders = orders.Where(x => x.Items.All(i => !ProductsOnlyOnMoTuWe.Contains(i.Product.Id))).ToList();
        }

        foreach (var o in orders)
        {
            yield return o;
        }
    }

    /// <summary>
    /// Walks forward from the 1st, skipping weekends and this month's holidays, and returns the day
    /// where the business-day count reaches nth. If the 1st is a Saturday with no holidays, nth 2
    /// gives the 4th.
    /// </summary>
    private DateTime GetNthBusinessDay(int nth, DateTime sourceDate)
    {
        var firstDayOfTheMonth = new DateTime(sourceDate.Year, sourceDate.Month, 1);
        var holidays =
            CalendarService.ListHolidays(firstDayOfTheMonth, firstDayOfTheMonth.AddDays(DateTime.DaysInMonth(firstDayOfTheMonth.Year, firstDayOfTheMonth.Month))).Select(x => x.Date).ToList();

        var businessDayCounter = 0;
        
        while (true)
        {
            if (holidays.Contains(firstDayOfTheMonth) || firstDayOfTheMonth.DayOfWeek == DayOfWeek.Saturday || firstDayOfTheMonth.DayOfWeek == DayOfWeek.Sunday)
            {
                firstDayOfTheMonth = firstDayOfTheMonth.AddDays(1);
                continue;
            }

            businessDayCounter++;

            if (businessDayCounter == nth)
            {
                return firstDayOfTheMonth;
            }

            firstDayOfTheMonth = firstDayOfTheMonth.AddDays(1);
        }
    }
}
