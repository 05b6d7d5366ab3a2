/*
 * Lets any IValidator act as a simple Spring validator, so the inherited When condition, Test
 * expression and actions apply around it. The wrapped Validator checks the Test result, and its
 * verdict drives the actions.
 */
using System;
using System.Collections.Generic;
using Spring.Validation;

namespace Welvolor.Spring
{
    public class ValidatorAdapter : BaseSimpleValidator
    {
        public IValidator Validator { get; set; }

        [Obsolete]
        public object Context { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            bool valid = true;
            // When the condition fails, validation counts as passed, and neither the wrapped
            // validator nor the actions run.
            if (this.EvaluateWhen(validationContext, contextParams))
            {
                object objectToValidate = base.EvaluateTest(validationContext, contextParams);
                valid = this.Validator.Validate(objectToValidate, contextParams, errors);
                base.ProcessActions(valid, validationContext, contextParams, errors);
            }
            return valid;
        }

        /// <summary>
        /// Validation must go through the contextual overload above.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }
    }
}
