/*
 * Rejects a day later than today, where today is converted through ToUtcDate before the
 * comparison; today and past days pass.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Spring.Validation;

namespace Dalnetix.ActivityCR.Service.Validator.ClosingDay
{
    public class FutureValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            DaySummaryDto validationContext = objectToValidate as DaySummaryDto;

            if (validationContext.Day > DateTimeExtension.ToUtcDate(System.DateTime.Today))
            {
                return false;
            }

            return true;
        }
    }
}
