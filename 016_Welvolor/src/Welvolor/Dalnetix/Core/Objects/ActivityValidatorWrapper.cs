/*
 * Adapts a validator that works on activity DTOs so it can check an ActivityVO. Validate first
 * asks EvaluateWhen whether the rule applies. It then copies the activity into an ActivityDto,
 * hands that to the inner Validator and runs ProcessActions on the outcome. The Validator property
 * must be set before Validate runs.
 */
using TelsaVio.Core.Values;
using Spring.Validation;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using System;

namespace welvolor.dalnetix.Core.Objects
{
    public class ActivityValidatorWrapper : BaseValidator
    {
        protected BaseValidator Validator { get; set; }

        public override bool Validate(object validationContext, System.Collections.Generic.IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // When EvaluateWhen is false, this stays true, so a skipped rule counts as passed.
            bool result = true;

            if (EvaluateWhen(validationContext, contextParams))
            {
                ActivityVO validationObject = validationContext as ActivityVO;
                if (validationObject == null)
                {
                    // A context that is not an ActivityVO fails at once, and ProcessActions is not
                    // run for it.
                    return false;
                }

                // New activities send Guid.Empty as their id. SpecifyKind marks both dates as UTC
                // without shifting the clock value.
                var activityDto = new ActivityDto
                {
                    Id = validationObject.IsNew ? Guid.Empty : validationObject.Id,
                    ActivityTypeId = validationObject.Type.Id,
                    DateFrom = DateTime.SpecifyKind(validationObject.DateFrom, DateTimeKind.Utc),
                    DateTo = DateTime.SpecifyKind(validationObject.DateTo, DateTimeKind.Utc),
                    IsCompleted = validationObject.Completed,
                    IsClosed = validationObject.Closed,
                    OwnerId = validationObject.Owner.Id,
                    PercentageDuration = validationObject.PercentageDuration,
                    SubjectId = validationObject.ReferencedObject?.Id,
                    ContractId = validationObject.ContractId,
                    PlanNote = validationObject.PlanNote,
                    ActivityNote = validationObject.Notes
                };

                result = Validator.Validate(activityDto, contextParams, errors);
                ProcessActions(result, validationContext, contextParams, errors);
            }
            return result;
        }
    }

}
