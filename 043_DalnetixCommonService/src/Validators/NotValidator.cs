/*
 * Inverts the inner Validator's result when the When condition holds and runs the actions on the
 * inverted result; if the condition is false the inner validator is not called and the result is
 * true.
 */
using System.Collections;
using System.Collections.Generic;

using Spring.Expressions;
using Spring.Objects.Factory;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class NotValidator : BaseValidator
    {
        public IValidator Validator { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;

            if (EvaluateWhen(validationContext, contextParams))
            {
                // Errors the inner validator adds stay in the collection even though its result is
                // inverted.
                result = ! Validator.Validate(validationContext, contextParams, errors);

                ProcessActions(result, validationContext, contextParams, errors);
            }

            return result;
            
        }
    }
}
