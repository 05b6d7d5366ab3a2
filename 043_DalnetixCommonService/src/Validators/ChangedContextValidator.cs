/*
 * Validates an object derived from the given one. When the When condition holds, it evaluates
 * GetContextExpression against the context, passes the result to the inner Validator and runs the
 * actions on that result. An empty expression passes the context through unchanged, and a false
 * condition yields true.
 */
using System.Collections;
using System.Collections.Generic;

using Spring.Expressions;
using Spring.Objects.Factory;
using Spring.Validation;

namespace Dalnetix.Common.Service.Validators
{
    public class ChangedContextValidator: BaseValidator
    {
        public string GetContextExpression { get; set; }
        public IValidator Validator { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool result = true;

            if (EvaluateWhen(validationContext, contextParams))
            {
                object ctx = string.IsNullOrEmpty(GetContextExpression) ? validationContext : ExpressionEvaluator.GetValue(validationContext, GetContextExpression);

                result = Validator.Validate(ctx, contextParams, errors);

                ProcessActions(result, validationContext, contextParams, errors);
            }

            return result;

        }
    }
}
