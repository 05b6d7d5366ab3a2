using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract;
using Spring.Validation;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Validation if there is no other discount colliding with the validated one.
    /// </summary>
    public class IntersectionValidator : BaseValidator
    {
        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IG2NService G2NService { get; set; }
        
        /// <summary>
        /// Message text will appear if validation fails.
        /// </summary>
        public string ValidationMessage { get; set; }
    
        /// <summary>
        /// Flag if to set name collisions
        /// </summary>
        public bool NameCollisions { get; set; }
        
        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var discount = (Contract.Dto.G2NDiscountDto)objectToValidate;
            var valid = true;

            var intersections = this.G2NService.CheckCollisions(discount);
            // A null result counts as no collisions.
            if (intersections?.Count > 0)
            {
                var validationMessage = this.ValidationMessage;
                if (NameCollisions)
                {
                    // When NameCollisions is set, the names of the colliding discounts are
                    // appended comma-separated on a new line, for example "message\nA, B".
                    validationMessage = validationMessage + System.Environment.NewLine + string.Join(", ", intersections.Select(x => x.DiscountName));
                }

                errors.AddError("error", new ErrorMessage(validationMessage));
                valid = false;
            }

            base.ProcessActions(valid, objectToValidate, contextParams, errors);
            return valid;
        }
    }
}
