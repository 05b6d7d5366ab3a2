/*
 * Checks an order's total discount against configured limits. The order passes only when at least
 * one limit fits it and its total discount does not exceed the largest cap among the fitting
 * limits. Limits are narrowed in three steps: first by order template and period, then by the
 * institution's profile field value, and last by brand piece count and minimal gross value. Any
 * failure adds one summary error, and the result goes to ProcessActions before it is returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Spring.Validation;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class RenraTro_TotalDiscountValidator : BaseSimpleValidator
    {

        /// <summary>
        /// Static cache shared by all instances and threads; configuration is loaded once per
        /// process under a lock and published only after it has loaded.
        /// </summary>
        private static volatile RenraTro_TotalDiscountModuleSetting _settings = null;

        private static readonly object _settingsLock = new object();

        protected override bool Validate(object objectToValidate)
        {
            throw new NotImplementedException();
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (!EvaluateWhen(validationContext, contextParams))
                return true;

            bool retVal = false;

            TOtemplateInstanceBO order = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;
            if (order == null)
                throw new ArgumentNullException("order", "Order was not passed to validator");

            // A missing setting throws inside the lock before anything is published, so a later
            // call tries the load again.
            if (_settings == null)
            {
                lock (_settingsLock)
                {
                    if (_settings == null)
                    {
                        var loaded = new RenraTro_TotalDiscountModuleSetting();

                        if (!new ModuleSettingBO(loaded).FindByKey(loaded.SettingsKey))
                        {
                            throw new Exception("ProductDiscount configuration is missing");
                        }

                        _settings = loaded;
                    }
                }
            }

            // A limit matches when it lists the order's template or lists none, and its period
            // covers the order's day. ValidFrom is compared by date only, while ValidTo keeps its
            // time part and is compared with the order date at midnight.
            var allLimits = _settings.Limits.Where(x => (x.TOTemplates.Contains(order.Values.TOtemplate.Id) || x.TOTemplates.Count == 0) && x.Period.ValidFrom.Date <= order.Values.Date.Date && x.Period.ValidTo >= order.Values.Date.Date);

            List<RenraTro_TotalDiscount> applied = new List<RenraTro_TotalDiscount>();

            // Caches profile field values for this call, so each profile id is looked up once even
            // when several limits share it.
            Dictionary<Guid, string> prpValues = new Dictionary<Guid, string>();

            foreach (var limit in allLimits)
            {
                // Limits without a profile apply to every institution.
                if (limit.ProfileId == null || limit.ProfileId == Guid.Empty)
                {
                    applied.Add(limit);
                    continue;
                }

                string val = null;
                
                if(prpValues.ContainsKey(limit.ProfileId.Value))
                {
                    val = prpValues[limit.ProfileId.Value];
                }
                else
                {
                    var profValue = DynFldItemBO.findValue(limit.ProfileId.Value, order.Values.Institution.Id);

                    // A missing field value is stored as null, which never equals ProfileValue, so
                    // limits on that profile are dropped.
                    prpValues.Add(limit.ProfileId.Value, profValue != null && profValue.Value != null ? profValue.Value.ToString() : null);
                    val = prpValues[limit.ProfileId.Value];
                }
                

                if (val != null && val.Equals(limit.ProfileValue))
                {
                    applied.Add(limit);
                }
            }

            List<RenraTro_TotalDiscount> correct = new List<RenraTro_TotalDiscount>();

            foreach (var prd in applied)
            {
                // Counts pieces only on lines with a positive quantity whose product brand equals
                // the limit's brand. Both ends of the range are inclusive: with PiecesFrom 5 and
                // PiecesTo 10, counts of 5 and 10 are kept while 4 and 11 are skipped.
                int piecesOfProducts = order.TOvaluesProducts.Where(x => x.Value > 0 && x.Product.Brand.Id == prd.BrandId).Sum(x => x.Value);
                if (piecesOfProducts < prd.PiecesFrom) continue;
                if (prd.PiecesTo != null && piecesOfProducts > prd.PiecesTo) continue;

                // The order's value to the pharmacy must reach BrutoMinimal; an equal value
                // passes.
                if (!(order.Summary_ToPharmacyValue >= prd.BrutoMinimal)) continue;

                correct.Add(prd);
            }

            if (correct.Count > 0)
            {
                // The most generous cap wins: with caps of 10 and 15 both fitting, a total
                // discount of 12 passes. With no fitting limit the order fails.
                var max = correct.Max(x => x.MaximalTotalFid);

                if (order.Summary_TotalDiscount4 <= max)
                {
                    retVal = true;
                }
            }

            if (!retVal)
            {
                errors.AddError("validationSummary", new ErrorMessage("Validation error: TotalDiscountValidator sais NO"));
            }

            ProcessActions(retVal, validationContext, contextParams, errors);

            return retVal;
        }
    }
}
