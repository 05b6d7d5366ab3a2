/*
 * Accepts date-only values from today up to DaysFromToday days ahead, inclusive. With 7 days and
 * today the 1st, the 8th passes and the 9th fails.
 */
using System;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.SYTEVIA.Service.Validation;

public class NotOlderThanWeekValidator : ICoValueValidator
{
    public int DaysFromToday { get; set; }

    public bool Validate(Guid contractId, string value)
    {
        if (!DateTime.TryParse(value, out var date))
        {
            return false;
        }

        return date <= DateTime.Today.AddDays(DaysFromToday) && date >= DateTime.Today;
    }
}
