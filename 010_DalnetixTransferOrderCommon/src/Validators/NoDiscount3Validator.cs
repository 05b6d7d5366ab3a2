/*
 * Passes an order only when every item's Discount3 is zero, and adds no error of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators;

public class NoDiscount3Validator : BaseSimpleValidator
{
    protected string RequiredValidationKey { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        object validationParameter = null;
        if (contextParams != null)
        {
            contextParams.TryGetValue("ValidationParameter", out validationParameter);
        }

        // When RequiredValidationKey is set, the check runs only if the context's
        // ValidationParameter equals it. A missing parameter or null contextParams lets the order
        // pass.
        if (!string.IsNullOrEmpty(RequiredValidationKey))
        {
            if (validationParameter != null && validationParameter.ToString() != RequiredValidationKey || validationParameter == null)
            {
                return true;
            }
        }
        // An order with no items passes, because All is true on an empty sequence.
        return (objectToValidate as TransferOrderDto).Items.All(x => x.Discount3 == 0);
    }

    protected override bool Validate(object objectToValidate)
    {
        return Validate(objectToValidate, null, new ValidationErrors());
    }
}
