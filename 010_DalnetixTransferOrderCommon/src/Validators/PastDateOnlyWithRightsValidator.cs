/*
 * Lets an order be dated before today only when the current user holds the past-day orders role.
 * The check can be gated on a validation key passed in the context parameters.
 */
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common.Validators;

public class PastDateOnlyWithRightsValidator : BaseSimpleValidator
{
    protected string RequiredValidationKey { get; set; }

    protected ISecurityService SecurityService { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        object validationParameter = null;
        if (contextParams != null)
        {
            contextParams.TryGetValue("ValidationParameter", out validationParameter);
        }

        // With RequiredValidationKey set, a missing or different ValidationParameter passes at
        // once. For example, key Send with parameter Save returns true.
        if (!string.IsNullOrEmpty(RequiredValidationKey))
        {
            if (validationParameter != null && validationParameter.ToString() != RequiredValidationKey || validationParameter == null)
            {
                return true;
            }
        }

        var dtoDate = (objectToValidate as TransferOrderDto).Date.Date.ToUtcDate();


        // Today or a later date passes without a role lookup. An earlier date returns the role
        // check's result and adds no error.
        bool returnValue = true;

        //pokud uzivatel se snazi objednavku na dato v minulosti, tak se provede kontrola, zda ma k tomu prava:
        if (dtoDate < System.DateTime.Today)
        {
            returnValue = SecurityService.IsUserInRole("WinClient.TransferOrders.ToPastDaysEnabled");
        }
        return returnValue;
    }

    /// <summary>
    /// Runs the full check with no context and keeps only the boolean.
    /// </summary>
    protected override bool Validate(object objectToValidate)
    {
        return Validate(objectToValidate, null, new ValidationErrors());
    }
}
