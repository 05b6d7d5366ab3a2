/*
 * Recomputes item discounts on a transfer order from configured maximal-discount limits. Calculate
 * first resets each item's Discount to a default. It then keeps the limits that match the order's
 * auto-transfer flag, template, date and distributor, and that match any per-institution profile
 * value, fetched once per profile id. Each kept limit goes in turn to IsApplicable, which checks
 * quantity, value and conditional brand or group thresholds and, when all pass, writes discounts
 * onto the matching items. base.Calculate then runs on the adjusted order, and since limits apply
 * in sequence, a later limit's value totals see discounts raised by earlier ones.
 */
using System;
using System.Linq;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;

namespace Dalnetix.TransferOrder.Common
{
    internal class ZalrolinESImportCalculator : BaseCalculator
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<BestRatioCalculator>();

        /// <summary>
        /// Supplies the limit list filtered in Calculate; ExportSettings returns these settings as
        /// they are.
        /// </summary>
        public virtual ISettingsProvider<ZalrolinES_MaximalDiscountSettings> SettingsProvider { get; set; }
        /// <summary>
        /// Read during the reset step for the FSM type exclusion list and the per-product-type
        /// default discounts.
        /// </summary>
        public virtual ISettingsProvider<WinTOModuleSettingDto> WinSettingsProvider { get; set; }
        /// <summary>
        /// Queried for the institution's value of a limit's profile; only the first returned value
        /// is compared.
        /// </summary>
        public Dalnetix.Common.Service.Contract.IMaintainDynamicValuesService DynamicValuesService { get; set; }

        /// <summary>
        /// For orders whose template id is listed here, the computed remaining discount goes into
        /// DiscountNoleg instead of raising Discount. IsApplicable calls Contains on it without a
        /// null check, so it must hold a list before any limit passes.
        /// </summary>
        protected List<Guid> FidelityDiscountModifyingTemplates { get; set; }
        
        public override object ExportSettings()
        {
            return SettingsProvider.Settings;
        }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                // Default discounts are reset on every item before any limit is applied, so
                // repeated calculation does not compound limits. A DefaultDiscount is skipped for
                // FSM types listed in UseDefaultDiscountAsMaxForFSMTypes, and those fall back to
                // the product-type default if one exists, else to zero.
                foreach (var item in order.Items)
                {
                    if (item.DefaultDiscount != null && !WinSettingsProvider.Settings.UseDefaultDiscountAsMaxForFSMTypes.Contains(order.Template.FSMTypeKey))
                    {
                        item.Discount = item.DefaultDiscount.Value;
                    }
                    else if (WinSettingsProvider.Settings.DefaultItemDiscountForProductType.ContainsKey(item.Product.ProductType.Key))
                    {
                        item.Discount = WinSettingsProvider.Settings.DefaultItemDiscountForProductType[item.Product.ProductType.Key];
                    }
                    else
                    {
                        item.Discount = 0;
                    }
                }

                // A limit matches only if it is marked auto-transfer only, its template list is
                // empty or holds the order's template, the order date lies inclusively within its
                // period, and its distributor list is empty or holds the order's distributor. An
                // order without a distributor matches only limits with no distributors, and a
                // limit missing either period bound throws when read through Value.
                var limits = SettingsProvider.Settings.Limits
                    .Where(x =>
                        x.IsForAutoTransferOnly &&
                        (x.TOTemplates.Contains(order.TemplateId) || x.TOTemplates.Count == 0) &&
                        x.PeriodValidFrom.Value.Date <= order.Date.Date &&
                        x.PeriodValidTo.Value.Date >= order.Date.Date &&
                        ((order.DistributorId != null && x.Distributors.Contains(order.DistributorId.Value)) || x.Distributors.Count == 0))
                    ;

                List<ZalrolinES_MaximalDiscount> limitsToApply = new List<ZalrolinES_MaximalDiscount>();
                // Caches values by profile id, so the service is called at most once per distinct
                // profile in one calculation.
                Dictionary<Guid, string> profileValues = new Dictionary<Guid, string>();
                foreach (var limit in limits)
                {
                    if (limit.ProfileId == null || limit.ProfileId == Guid.Empty)
                    {
                        limitsToApply.Add(limit);
                    }
                    else
                    {
                        if (!profileValues.ContainsKey(limit.ProfileId.Value))
                        {
                            // A missing value is stored as an empty string, and the comparison
                            // below is exact and ordinal, so case and whitespace must match
                            // ProfileValue.
                            profileValues.Add(limit.ProfileId.Value, DynamicValuesService.GetValue(limit.ProfileId.Value, order.InstitutionId, null, null, null).FirstOrDefault()?.Value ?? "");
                        }
                        if (profileValues[limit.ProfileId.Value].Equals(limit.ProfileValue))
                        {
                            limitsToApply.Add(limit);
                        }
                    }

                }

                foreach (var prd in limitsToApply)
                {
                    // Order matters, because each call can change Discount values that the next
                    // limit's net totals are computed from.
                    IsApplicable(prd, order, true);
                }

                base.Calculate(order);

            }
            catch (Exception ex)
            {
                // Logged at verbose level and rethrown unchanged, so callers still receive the
                // failure.
                Log.Verbose(ex, ex.Message);
                throw;
            }
            return order;
        }

        /// <summary>
        /// Evaluates one limit against the order. Only when applyAutomatically is true and every
        /// condition holds does it write discounts onto the targeted items; otherwise nothing
        /// changes.
        /// </summary>
        private void IsApplicable(ZalrolinES_MaximalDiscount prd, TransferOrderDto to, bool applyAutomatically)
        {
            // A group member counts only if its validity window contains the order date, where a
            // default ValidFrom or ValidTo means open-ended; an unknown group id yields an empty
            // list.
            IList<Guid> productsInDaGroup = prd.ProductGroupId != null
                ? (AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET.FirstOrDefault(g => g.Id == prd.ProductGroupId.Value))?.Items
                .Where(x => (x.ValidFrom == default || x.ValidFrom <= to.Date.Date) && ((x.ValidTo == default) || (x.ValidTo >= to.Date.Date)))
                .Select(x => x.Product.Id).ToList()
                ?? new List<Guid>()
                : new List<Guid>();

            // An item is targeted if it matches the limit's product, its brand, a valid group
            // member, or a key of MinimalPiecesByProduct; the criteria are ORed, so a limit with
            // several set targets their union.
            var toItems = to.Items.Where(toItem =>
                (prd.ProductId != null && prd.ProductId != Guid.Empty && toItem.Product.Id == prd.ProductId.Value) ||
                (prd.BrandId != null && prd.BrandId != Guid.Empty && toItem.Product.Brand.Id == prd.BrandId.Value) ||
                ((prd.ProductGroupId != null && prd.ProductGroupId != Guid.Empty) && productsInDaGroup.Contains(toItem.Product.Id)) ||
                (prd.MinimalPiecesByProduct.Count > 0 && prd.MinimalPiecesByProduct.ContainsKey(toItem.Product.Id))).ToList();
            decimal piecesTotal = toItems.Sum(toItem => toItem.Amount);
            // Gross value before discounts, e.g. targeted items of 3 pieces at 10 and 2 at 5 give
            // piecesTotal 5 and brutoTotal 40.
            decimal brutoTotal = toItems.Sum(x => x.Amount * x.UnitPrice);

            bool minPiecesReached = true;
            decimal totalMinPiecesPriceValueIncrease = 0;
            // Net value of the whole order after both percent discounts, e.g. 10 pieces at 20 with
            // Discount 10 and DiscountNoleg 5 give 200 × 0.85 = 170; compared with MinimalVRN.
            decimal piecesOverallTotal = to.Items.Sum(x => x.Amount * x.UnitPrice * (1 - (x.Discount / 100) - (x.DiscountNoleg / 100)));
            // Every listed product must be present with at least its minimum amount, checked on
            // the first order item per product; the net value of those items is compared with
            // MinimalVRNByListedProducts.
            foreach (var min in prd.MinimalPiecesByProduct)
            {
                var item = to.Items.FirstOrDefault(x => x.Product.Id == min.Key);
                minPiecesReached &= item != null && item.Amount >= min.Value;
                totalMinPiecesPriceValueIncrease += item == null ? 0 : (item.UnitPrice * item.Amount * (1 - (item.Discount / 100) - (item.DiscountNoleg / 100)));
            }

            bool conditionalBrandAppliable = true;
            if (prd.ConditionalBrandId != null)
            {
                var thisBrandMinPieces = prd.ConditionalBrandMinPieces == null ? null : (decimal?)prd.ConditionalBrandMinPieces;
                var thisBrandPieces = to.Items.Where(x => x.Product.Brand.Id == prd.ConditionalBrandId.Value).Sum(x => x.Amount);
                // With a conditional brand set but a null minimum, the limit never applies.
                conditionalBrandAppliable = (thisBrandMinPieces != null && thisBrandMinPieces <= thisBrandPieces);
            }

            bool conditionalProductGroupAppliable = true;
            if (prd.ConditionalProductGroupId != null)
            {
                decimal totalAmountInProductGroup = 0;
                var thisGroup = AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET.FindById(prd.ConditionalProductGroupId.Value);
                if (thisGroup != null)
                {
                    // Sums amounts over all group members regardless of their validity dates,
                    // counting only the first order item per product.
                    foreach (var prod in thisGroup.Items.Select(x => x.Product.Id).ToList())
                    {
                        var thisProdItem = to.Items.FirstOrDefault(x => x.Product.Id == prod);
                        totalAmountInProductGroup += thisProdItem?.Amount ?? 0;
                    }
                }
                var thisProdGroupMinPieces = prd.ConditionalProductGroupMinPieces == null ? null : (decimal?)prd.ConditionalProductGroupMinPieces;
                conditionalProductGroupAppliable = (thisProdGroupMinPieces != null && thisProdGroupMinPieces <= totalAmountInProductGroup);
            }

            // Each bound is inclusive and skipped when null.
            bool isApplicable = 
                (prd.PiecesFrom == null || piecesTotal >= prd.PiecesFrom.Value) 
                && (prd.PiecesTo == null || piecesTotal <= prd.PiecesTo.Value) 
                && (prd.MinimalBrutoFrom == null || brutoTotal >= prd.MinimalBrutoFrom.Value) 
                && (prd.MinimalBrutoTo == null || brutoTotal <= prd.MinimalBrutoTo.Value) 
                && (prd.MinimalVRN == null || piecesOverallTotal >= prd.MinimalVRN.Value)
                && (prd.MinimalVRNByListedProducts == null || totalMinPiecesPriceValueIncrease >= prd.MinimalVRNByListedProducts.Value)
            ;
            if (isApplicable && minPiecesReached && conditionalProductGroupAppliable && conditionalBrandAppliable)
            {
                if (applyAutomatically)
                {
                    // The sum divided by brutoTotal is the targeted items' value-weighted average
                    // Discount, which is taken off MaxDiscount. E.g. MaxDiscount 15, items worth
                    // 100 at Discount 10 and 300 at Discount 5 give 15 − 2500/400 = 8.75; with
                    // zero gross value MaxDiscount is used unchanged.
                    decimal expectedDiscountSum = toItems.Sum(x => x.UnitPrice * x.Amount * x.Discount);
                    decimal calculatedMaxDiscount = brutoTotal == 0 ? prd.MaxDiscount : prd.MaxDiscount - expectedDiscountSum / brutoTotal;

                    // For these templates the remainder replaces DiscountNoleg on targeted items
                    // with a positive amount and leaves their Discount untouched.
                    if (FidelityDiscountModifyingTemplates.Contains(to.Template.Id))
                    {
                        foreach(var item in toItems.Where(x => x.Amount > 0))
                        {
                            item.DiscountNoleg = calculatedMaxDiscount;
                        }
                    }
                    else
                    {
                        foreach (var item in toItems.Where(x => x.Amount > 0))
                        {
                            // Otherwise MaxDiscount either replaces the item's Discount or is
                            // added to it, so additive limits that hit the same item stack.
                            if (prd.IsAppliedDirectlyToDiscount)
                            {
                                item.Discount = prd.MaxDiscount;
                            }
                            else
                            {
                                item.Discount += prd.MaxDiscount;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Root of the settings object holding the limits filtered in Calculate.
    /// </summary>
    public class ZalrolinES_MaximalDiscountSettings
    {
        public List<ZalrolinES_MaximalDiscount> Limits { get; set; }
    }

    /// <summary>
    /// One configured limit: the filters that select it for an order, its targeting criteria, its
    /// thresholds and the discount it grants.
    /// </summary>
    public class ZalrolinES_MaximalDiscount
    {
        public Guid PeriodId { get; set; }
        public DateTime? PeriodValidFrom { get; set; }
        public DateTime? PeriodValidTo { get; set; }
        public List<Guid> TOTemplates { get; set; }
        public List<Guid> Distributors { get; set; }
        public Guid? ProductGroupId { get; set; }
        public Guid? BrandId { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProfileId { get; set; }
        public string ProfileValue { get; set; }
        /// <summary>
        /// PiecesFrom and PiecesTo bound the summed amount of targeted items; MinimalBrutoFrom and
        /// MinimalBrutoTo bound their gross value.
        /// </summary>
        public int? PiecesFrom { get; set; }
        public int? PiecesTo { get; set; }
        /// <summary>
        /// Percentage points that are either set as or added to Discount, or, for listed templates,
        /// reduced by the weighted average before going into DiscountNoleg.
        /// </summary>
        public decimal MaxDiscount { get; set; }
        public decimal? MinimalBrutoFrom { get; set; }
        public decimal? MinimalBrutoTo { get; set; }
        public bool IsForAutoTransferOnly { get; set; }
        public bool IsAppliedAutomatically { get; set; }
        public bool IsAppliedDirectlyToDiscount { get; set; }
        public Dictionary<Guid, int> MinimalPiecesByProduct { get; set; }
        public decimal? MinimalVRN { get; set; }
        public decimal? MinimalVRNByListedProducts { get; set; }

        /// <summary>
        /// Extra gates that count amounts across the whole order; setting an id without its minimum
        /// makes the limit inapplicable.
        /// </summary>
        public Guid? ConditionalProductGroupId { get; set; }
        public int? ConditionalProductGroupMinPieces { get; set; }
        public Guid? ConditionalBrandId { get; set; }
        public int? ConditionalBrandMinPieces { get; set; }
    }
}
