/*
 * Adapts a ScheduleDayBO to a validator that works on DaySummaryDto. When the base condition
 * holds, it builds a DTO from the day's date and owner, delegates to the inner Validator, and then
 * lets the base class run its actions.
 */
using TelsaVio.Core.Objects;

using Spring.Validation;

using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace welvolor.dalnetix.Core.Objects
{
    public class ScheduleDayValidatorWrapper : BaseValidator
    {
        #region -properties-
        protected BaseValidator Validator
        {
            get;
            set;
        }
        #endregion -properties-

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // Starts true, so a skipped evaluation (EvaluateWhen false) counts as valid.
            bool isValid = true;
            if (base.EvaluateWhen(validationContext, contextParams))
            {
                ScheduleDayBO vo = validationContext as ScheduleDayBO;
                if (vo == null)
                {
                    // Any other context type fails immediately, without running base actions.
                    return false;
                }

                var dto = new DaySummaryDto
                {
                    Day = DateTime.SpecifyKind(vo.Values.Date, DateTimeKind.Utc),
                    Owner = vo.Values.Owner.Id
                };

                isValid = Validator.Validate(dto, contextParams, errors);
                base.ProcessActions(isValid, validationContext, contextParams, errors);
            }
            return isValid;
        }

    }
}
