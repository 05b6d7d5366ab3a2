/*
 * Requires each item's sales discount to be a special offer of the configured type for the order's
 * template on the order date. With IsOnlyFilledAccepted, every item must also carry a discount.
 * Like the sibling validators, it can be gated by a context key and adds no errors itself.
 */
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Spring.Validation;
using System.Collections.Generic;
using System.Linq;


namespace Dalnetix.TransferOrder.Common.Validators;

public class SalesDiscountOfOneTypeValidator : BaseSimpleValidator
{
    protected string RequiredSalesDiscountTypeKey { get; set; }

    protected string RequiredValidationKey { get; set; }

    protected bool IsOnlyFilledAccepted { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        object validationParameter = null;
        if (contextParams != null)
        {
            contextParams.TryGetValue("ValidationParameter", out validationParameter);
        }

        // When a key is configured, a missing or different ValidationParameter skips the whole
        // check and passes.
        if (!string.IsNullOrEmpty(RequiredValidationKey))
        {
            if (validationParameter != null && validationParameter.ToString() != RequiredValidationKey || validationParameter == null)
            {
                return true;
            }
        }

        var dto = objectToValidate as TransferOrderDto;

        var date = dto.Date.Date.ToUtcDate();

        // Offers are read from the enumeration table keyed by template id and the order's UTC
        // date.
        var offers = SpecialOffers.ET[new DateIdKey { Id = dto.TemplateId, Date = date }];

        var valid = true;

        if (dto != null && dto.Items != null && dto.Items.Count > 0)
        {
            foreach (var item in dto.Items)
            {
                // Each discounted item is ANDed into the result, so one mismatch fails the order
                // while the loop continues; a null offer list fails any discounted item. An item
                // without a discount fails and stops the loop only with IsOnlyFilledAccepted. An
                // order with no items passes.
                if (item.SalesDiscountId != null)
                    valid &= offers != null && offers.Any(x => x.Id == item.SalesDiscountId && x.Type.Key == RequiredSalesDiscountTypeKey);
                else if (IsOnlyFilledAccepted)
                {
                    valid = false;
                    break;
                }
            }
        }

        return valid;
    }

    /// <summary>
    /// Runs the full check with no context and keeps only the boolean.
    /// </summary>
    protected override bool Validate(object objectToValidate)
    {
        return Validate(objectToValidate, null, new ValidationErrors());
    }
}
