/*
 * Limits free goods per configured rule: for each rule from the settings provider, the paid pieces
 * of the rule's paid products set how many free pieces of its free products the order may carry.
 * Every rule is checked even after one fails, and each failing rule adds its own message to the
 * validation summary, so the result is false if any rule fails.
 */
using System;
using System.Linq;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class DifferentProductsRatioValidator : BaseValidator
    {
        public ISettingsProvider<DifferentProductsRatioSettings> ProductsRatioProvider { get; set; }

        /// <summary>
        /// Validates the given value in given validation context.
        /// </summary>
        /// <param name="objectToValidate">The object to validate.</param>
        /// <param name="contextParams">Any additional parameters, passed to validation context.</param>
        /// <param name="errors">The validation errors.</param>
        public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams,
                                      IValidationErrors errors)
        {
            var order = (TransferOrderDto)objectToValidate;

            bool result = true;
            foreach (var validateMe in ProductsRatioProvider.Settings.List)
            {
                // The paid side sums only Amount and the free side only FreePieces, so a product
                // listed in both sets adds to both sums.
                var paidProdsPieces = order.Items.Where(x => validateMe.PaidProducts.Contains(x.ProductId)).Sum(x => x.Amount);
                var freeProdsPieces = order.Items.Where(x => validateMe.FreeProducts.Contains(x.ProductId)).Sum(x => x.FreePieces);

                // Only whole multiples of the paid ratio earn free pieces: paid 7,
                // PaidProductsRatio 3 and FreeProductsRatio 2 give 7/3 cut to 2, times 2, so 4
                // free pieces pass and 5 fail.
                int maxPieces = (int)(paidProdsPieces / validateMe.PaidProductsRatio) * validateMe.FreeProductsRatio;

                if (freeProdsPieces > maxPieces)
                {
                    ValidatorHelper.AddError(errors, validateMe.ValidationMessage, "validationSummary");
                    result = false;
                }
            }

            return result;
        }
    }

    [Serializable]
    public class DifferentProductsRatioSettings
    {
        public class DifferentProductsRatio
        {
            public List<Guid> PaidProducts { get; set; }
            public List<Guid> FreeProducts { get; set; }
            public int PaidProductsRatio { get; set; }
            public int FreeProductsRatio { get; set; }
            public string ValidationMessage { get; set; }

            public DifferentProductsRatio()
            {
                PaidProducts = new List<Guid>();
                FreeProducts = new List<Guid>();
            }
        }

        public List<DifferentProductsRatio> List { get; set; }
    }
}
