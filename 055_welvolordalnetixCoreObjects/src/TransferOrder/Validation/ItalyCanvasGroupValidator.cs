/*
 * Checks that the discount on each order line stays within the cap of some canvas group the order
 * qualifies for. The group configuration is loaded into a static field on first use and is then
 * shared by every instance. Validate first picks the groups whose products together reach the
 * group's piece count. For each discounted line, it tries the groups holding that product until
 * CheckGroupDiscount accepts one. Each line that no group accepts adds an error, and the overall
 * result goes to ProcessActions before it is returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Spring.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Objects;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class ItalyCanvasGroupValidator : BaseSimpleValidator
    {

        private static ItalyCanvasModuleSetting _settings = null;

        public int DiscountPercentLimit { get; set; }

        /// <summary>
        /// Only the context overload below does the work; this single-argument overload throws.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotImplementedException();
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            TOtemplateInstanceBO order = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;
            if (order == null)
                throw new ArgumentNullException("order", "Order was not passed to validator");

            // A missing TO_CANVAS setting throws here and leaves the static field null, so the
            // load is tried again on the next call.
            if (_settings == null)
            {

                var settings = new ItalyCanvasModuleSetting();

                if (!new ModuleSettingBO(settings).FindByKey(settings.SettingsKey))
                {
                    throw new Exception("Canvas configuration is missing");
                }

                _settings = settings;

            }

            bool success = true;

            // Example: a group with Pieces 10 whose products appear in the order with 6 and 5
            // pieces sums to 11 and qualifies. A group whose products sum to 0 is dropped, even if
            // its Pieces is 0.
            var relevantGroups = _settings.Groups.Select(grp => new { grp, orderPieces = order.TOvaluesProducts.Where(i => grp.ProductIds.Contains(i.Product.Id)).Sum(i => i.Value) }).Where(b => b.orderPieces > 0 && b.orderPieces >= b.grp.Pieces).Select(b => b.grp).ToList();

            foreach (var item in order.TOvaluesProducts)
            {
                // Lines without pieces or without a discount need no group to cover them.
                if (item.Value == 0 || item.DiscountNonLeg == 0) continue;

                bool found = false;

                foreach (var group in relevantGroups.Where(g => g.ProductIds.Contains(item.Product.Id)))
                {
                    found = CheckGroupDiscount(order, group);
                    if (found) break;
                }
                if (!found)
                {
                    errors.AddError("validationSummary", new ErrorMessage(String.Format("{0}: Lo sconto è troppo alto", item.Product.ProductName)));
                    success = false;
                }

            }

            ProcessActions(success, validationContext, contextParams, errors);
            return success;
        }

        /// <summary>
        /// Returns whether the value-weighted average discount of the group's products in the order
        /// is within the group's Discount plus DiscountPercentLimit. Example: 10 pieces at price 5
        /// with discount 10, plus 5 pieces at price 10 with discount 20, give (500 + 1000) / (50 +
        /// 50) = 15. That passes for a group discount of 12 with a limit of 3. Only the first order
        /// line for each product is counted.
        /// </summary>
        private bool CheckGroupDiscount(TOtemplateInstanceBO order, ItalyCanvasGroup grp)
        {
            decimal totalDiscountSum = 0;
            decimal totalValueSum = 0;
            foreach (var productId in grp.ProductIds)
            {
                var item = order.TOvaluesProducts.FirstOrDefault(i => i.Product.Id == productId);
                if (item == null || item.Value == 0) continue;

                totalDiscountSum += item.Value * item.Price.Value * item.DiscountNonLeg;
                totalValueSum += item.Value * item.Price.Value;
            }

            return (totalDiscountSum / totalValueSum) <= grp.Discount + DiscountPercentLimit;

        }
    }
}
