using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Spring.Validation;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Validates if the lowered price is bigger than min price - its required for DPH recalculation.
    /// </summary>
    public class MinimalPriceValidator : BaseValidator
    {
        /// <summary>
        /// Must be injected (setter property). Type from enum table of products prices.
        /// </summary>
        public System.Guid PriceTypeId { get; set; }
        
        /// <summary>
        /// Message text will appear if validation fails.
        /// </summary>
        public string ValidationMessage { get; set; }
        
        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var discount = (G2NDiscountDto)objectToValidate;
            var valid = true;

            // Products with no price of this type are not checked.
            var prices = ProductPrices.ET[new ProductPricesKey(PriceTypeId, true)];
            foreach (var item in discount.Items)
            {
                var price = prices.FirstOrDefault(x => x.ProductId == item.Product.Id);
                // Equal prices pass. For example, a minimum of 100 with a lowered price of 100 is
                // valid, but 99 fails. Checking stops at the first failing item, so only one error
                // is added.
                if (price != null && price.Price > item.LoweredPrice)
                {
                    errors.AddError("error", new ErrorMessage(ValidationMessage));

                    valid = false;
                    break;
                }
            }

            base.ProcessActions(valid, objectToValidate, contextParams, errors);
            return valid;
        }
    }
}
