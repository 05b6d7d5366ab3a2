/*
 * Accepts a parsable date no earlier than today's local midnight, so any time today passes;
 * unparsable text fails.
 */
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using System;

namespace Dalnetix.SYTEVIA.Service.Validation;

public class NotOlderThanTodayValidator : ICoValueValidator
{
    public bool Validate(Guid contractId, string value)
    {
        if (!DateTime.TryParse(value, out var date))
        {
            return false;
        }

        return date >= DateTime.Today;
    }
}
