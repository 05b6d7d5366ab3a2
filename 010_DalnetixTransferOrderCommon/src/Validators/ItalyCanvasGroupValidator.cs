/*
 * Limits line discounts for product groups defined in settings. A group qualifies when the order's
 * total Amount over its products reaches the group's Pieces; every discounted line must belong to
 * a qualifying group whose weighted average discount stays within the group's Discount plus
 * DiscountPercentLimit, otherwise an error names the product. CheckGroupDiscount computes that
 * average, and the overridden Validate runs the Spring When check, Test expression and actions
 * itself around the check.
 */
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class ItalyCanvasGroupValidator : BaseSimpleValidator
    {
        public ISettingsProvider<ItalyCanvasGroupSettings> SettingsProvider { get; set; }

        public int DiscountPercentLimit { get; set; }

        /// <summary>
        /// Validates the given value in given validation context.
        /// </summary>
        /// <param name="objectToValidate">The object to validate.</param>
        /// <param name="contextParams">Any additional parameters, passed to validation context.</param>
        /// <param name="errors">The validation errors.</param>
        public override bool Validate(object validationContext, IDictionary<string, object> contextParams,
                                      IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            var to = EvaluateTest(validationContext, contextParams) as TransferOrderDto;
            if (to == null)
            {
                throw new ArgumentNullException("order", "Order was not passed to validator");
            }

            bool result = true;

            // A group with Pieces 0 still needs at least one ordered piece; for Pieces 10, lines
            // of 4 and 6 pieces of its products qualify it.
            List<ItalyCanvasGroup> groupsWithPiecesLimit = SettingsProvider.Settings.Groups
                .Select(grp => new
                {
                    grp,
                    orderPieces = to.Items
                        .Where(i => grp.ProductIds.Contains(i.Product.Id))
                        .Sum(i => i.Amount)
                })
                .Where(b => b.orderPieces > 0 && b.orderPieces >= b.grp.Pieces)
                .Select(b => b.grp).ToList();

            foreach (var item in to.Items)
            {
                // Lines with no amount or no discount are not checked, while a discounted line in
                // no qualifying group always fails.
                if (item.Amount == 0) continue;
                if (item.DiscountNoleg == 0) continue;

                bool ok = false;
                var grpsForItem = groupsWithPiecesLimit.Where(g => g.ProductIds.Contains(item.Product.Id));
                // One passing group is enough for the line.
                foreach (var grp in grpsForItem)
                {
                    ok = CheckGroupDiscount(to, grp);
                    if (ok)
                        break;
                }

                if (!ok)
                {
                    ValidatorHelper.AddError(errors, "validationSummary", string.Format("{0}: Lo sconto è troppo alto", item.Product.Name));
                    result = false;
                }
            }

            ProcessActions(result, validationContext, contextParams, errors);
            return result;
        }

        private bool CheckGroupDiscount(TransferOrderDto to, ItalyCanvasGroup grp)
        {
            decimal sumWithDisc = 0;
            decimal sumWithoutDisc = 0;
            foreach (var productId in grp.ProductIds)
            {
                // Only the first line for each product counts toward the sums.
                var itm = to.Items.FirstOrDefault(i => i.Product.Id == productId);
                if (itm == null || itm.Amount == 0) continue;
                // Price-weighted average: 10 pieces at 5 with discount 20 and 10 pieces at 15 with
                // discount 10 give 2500 / 200 = 12.5, which passes for Discount 10 and limit 5.
                sumWithDisc += itm.Amount * itm.UnitPrice * itm.DiscountNoleg;
                sumWithoutDisc += itm.Amount * itm.UnitPrice;
            }

            // With no priced quantity there is nothing to limit, and this also avoids dividing by
            // zero.
            if (sumWithoutDisc == 0) return true;
            return (sumWithDisc / sumWithoutDisc) <= grp.Discount + DiscountPercentLimit;
        }

        /// <summary>
        /// Only the three-argument overload is supported.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }
    }

    public class ItalyCanvasGroupSettings
    {
        public List<ItalyCanvasGroup> Groups { get; set; }
    }

    public class ItalyCanvasGroup
    {
        public string Name { get; set; }
        public int Pieces { get; set; }
        public decimal Discount { get; set; }
        public List<Guid> ProductIds { get; set; }
    }
}
