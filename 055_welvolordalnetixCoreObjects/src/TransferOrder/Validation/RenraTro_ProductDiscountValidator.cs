/*
 * Caps and applies product discounts on a transfer order according to configured maximal-discount
 * limits. Validate first narrows the settings limits by order template, date, distributor and
 * institution profile value, and drops limits meant only for automatic transfers. ValidateDiscount
 * then checks each remaining limit's piece, amount and conditional-product rules and records it as
 * a candidate on every matching line that has pieces. Each line with candidates gets the candidate
 * with the highest MaxDiscount through ApplyDiscount, which sets or caps the discount; the first
 * line it cannot cap ends the loop with an error. Lines without candidates may instead be capped
 * by their item's own MaximalDiscount.
 */
using Dalnetix.ModuleSettings;
using Dalnetix.TransferOrder.Common;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Validation;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using Dalnetix.Product.Service.Contract.ET;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class RenraTro_ProductDiscountValidator : BaseSimpleValidator
    {
        /// <summary>
        /// Collects product ids, not line ids, of every line that ApplyDiscount changed; cleared at
        /// the start of each Validate call.
        /// </summary>
        List<Guid> ModifiedItems = new List<Guid>();
        readonly List<TOValueVO> _shouldResetDiscount = new List<TOValueVO>();

        /// <summary>
        /// Templates whose lines without any matching limit are capped by the item's own
        /// MaximalDiscount instead.
        /// </summary>
        public virtual List<Guid> TemplateIDs_ValidateDiscountsByMaxDiscountOnToItem { get; set; }

        public virtual ISettingsProvider<ZalrolinES_MaximalDiscountSettings> SettingsProvider { get; set; }

        /// <summary>
        /// Candidate limits per order line id, filled by ValidateDiscount and read back in
        /// Validate; instance state, so it is reset on every call.
        /// </summary>
        private Dictionary<Guid, List<AplicableDiscount>> AvailableDiscountsOnItems = new Dictionary<Guid, List<AplicableDiscount>>();

        /// <summary>
        /// Templates whose automatic discounts go into DiscountNonLeg rather than Discount.
        /// </summary>
        public virtual List<Guid> FidelityDiscountModifyingTemplates { get; set; }

        /// <summary>
        /// Only the overload with context parameters and an error collection is supported.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            throw new NotSupportedException();
        }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams,
            IValidationErrors errors)
        {


            if (!EvaluateWhen(validationContext, contextParams))
            {
                return true;
            }

            var success = true;

            _shouldResetDiscount.Clear();
            ModifiedItems.Clear();
            AvailableDiscountsOnItems.Clear();

            // The test expression must yield the order itself; anything else, including null,
            // throws rather than passing validation.
            var to = EvaluateTest(validationContext, contextParams) as TOtemplateInstanceBO;
            if (to == null) throw new ArgumentNullException("order", "Order was not passed to validator");

            // A limit applies when its template list contains the order's template or is empty,
            // the order date lies within its period by date only, and its distributor list
            // contains the order's distributor, is empty, or the order has no distributor.
            var prd = SettingsProvider.Settings.Limits.Where(x =>
                (x.TOTemplates.Contains(to.Values.TOtemplate.Id) || x.TOTemplates.Count == 0) &&
                ((x.PeriodValidFrom.Value.Date <= to.Values.Date.Date) &&
                 x.PeriodValidTo.Value.Date >= to.Values.Date.Date) &&
                ((to.Values.Distributor != null && x.Distributors.Contains(to.Values.Distributor.Id)) ||
                 x.Distributors.Count == 0 || to.Values.Distributor == null));

            List<ZalrolinES_MaximalDiscount> filteredPrd = new List<ZalrolinES_MaximalDiscount>();
            // Caches the looked-up profile value per ProfileId so each dynamic field is read once
            // per call, even when many limits share it.
            Dictionary<Guid, string> allProfiles = new Dictionary<Guid, string>();

            foreach (var discount in prd)
            {
                // Limits without a profile are kept unconditionally.
                if(discount.ProfileId == null || discount.ProfileId == Guid.Empty)
                {
                    filteredPrd.Add(discount);
                    continue;
                }
                
                string profileValue = null;
                if(allProfiles.ContainsKey(discount.ProfileId.Value))
                {
                    profileValue = allProfiles[discount.ProfileId.Value];
                }
                else
                {
                    DynFldItemVO.ItemValue val = DynFldItemBO.findValue(discount.ProfileId.Value, to.Values.Institution.Id);
                    // A missing value is cached as null, so every limit with that profile is
                    // dropped below.
                    allProfiles.Add(discount.ProfileId.Value, val?.Value != null ? val.Value.ToString() : null);
                    profileValue = allProfiles[discount.ProfileId.Value];
                }

                // The institution's value must equal the limit's ProfileValue exactly, as an
                // ordinal string comparison.
                if(profileValue != null && profileValue.Equals(discount.ProfileValue))
                {
                    filteredPrd.Add(discount);
                }

            }


            filteredPrd = filteredPrd.Where(x => !x.IsForAutoTransferOnly).ToList();

            foreach (var el in filteredPrd)
            {
                ValidateDiscount(el, to, false);
            }

            foreach (var toItem in to.TOvaluesProducts)
            {
                if (AvailableDiscountsOnItems.ContainsKey(toItem.Id))
                {
                    // Among several candidates the highest MaxDiscount wins, not the highest
                    // calculated remainder.
                    var discount = AvailableDiscountsOnItems[toItem.Id].OrderByDescending(x => x.MaxDiscount).First();
                    if (!ApplyDiscount(to, toItem, discount))
                    {
                        success = false;
                        errors.AddError("validationSummary", new ErrorMessage("El decuento es muy alto para el producto. El máximo es: " + discount.MaxDiscount + "%"));
                        // The first line that cannot be capped stops processing, so later lines
                        // keep their discounts unchanged.
                        break;
                    }
                }
                else
                {
                    if (TemplateIDs_ValidateDiscountsByMaxDiscountOnToItem != null && TemplateIDs_ValidateDiscountsByMaxDiscountOnToItem.Contains(to.Values.TOtemplate.Id))
                    {
                        // If Discount is null the lifted sum is null and the comparison is false,
                        // so such lines are left alone.
                        if (toItem.TOitem.MaximalDiscount != null && toItem.TOitem.MaximalDiscount < (toItem.Discount + toItem.DiscountNonLeg))
                        {
                            // Example: maximum 20, Discount 25, DiscountNonLeg 3 sets Discount 20
                            // and DiscountNonLeg 0.
                            if (toItem.TOitem.MaximalDiscount < toItem.Discount)
                            {
                                toItem.DiscountNonLeg = 0;
                                toItem.Discount = toItem.TOitem.MaximalDiscount;
                                toItem.ModifiedByValidator = true;
                            }
                            else if ((toItem.TOitem.MaximalDiscount - toItem.Discount) < toItem.DiscountNonLeg)
                            {
                                // Example: maximum 20, Discount 15, DiscountNonLeg 10 leaves
                                // DiscountNonLeg 5, so the pair sums to 20.
                                toItem.DiscountNonLeg = toItem.TOitem.MaximalDiscount.Value -
                                                        toItem.Discount.Value;
                                toItem.ModifiedByValidator = true;
                            }
                        }
                    }
                }
            }

            // Runs the configured actions with the outcome, whether it passed or failed.
            ProcessActions(success,validationContext,contextParams,errors);

            return success;
        }

        /// <summary>
        /// Always returns true; its only effect is adding candidates to AvailableDiscountsOnItems
        /// when all of the limit's conditions hold.
        /// </summary>
        private bool ValidateDiscount(ZalrolinES_MaximalDiscount prd, TOtemplateInstanceBO to, bool applyAutomatically)
        {
            // Converts the ratio of already-given discount money to gross amount into a
            // percentage.
            var sumDiscounts = 100;

            var productsInDaGroup = new List<Guid>();
            if (prd.ProductGroupId != null)
            {
                var grp = ProductGroups.ET.FindById(prd.ProductGroupId.Value);
                if (grp != null)
                {
                    productsInDaGroup = grp.Items.Select(x => x.Product.Id).ToList();
                }
            }

            // A line matches when it hits the limit's product, its brand or its product group; any
            // one of the three is enough.
            var prdInTO =
            to.TOvaluesProducts
                .Where(toItem =>
                ((prd.ProductId != null && prd.ProductId != Guid.Empty) && toItem.Product.Id == prd.ProductId) ||
                                           ((prd.BrandId != null && prd.BrandId != Guid.Empty) &&
                                            toItem.Product.Brand.Id == prd.BrandId) ||
                                           ((prd.ProductGroupId != null && prd.ProductGroupId != Guid.Empty) &&
                                            productsInDaGroup.Contains(toItem.Product.Id))
                                           ).ToList();

            var qty = prdInTO.Sum(am => am.Value);
            // Gross amount of the matched lines; a line with no price contributes 0.
            var total = prdInTO.Sum(x => (x.Value * x.Price) ?? 0);

            var canApply = true;

            var VRN = to.Summary_TotalNetProfitByBothDiscounts;


            var condVRN = default(decimal);
            // Each entry maps a product id to a minimum piece count; a missing line fails the
            // condition and adds nothing to condVRN.
            foreach (var min in prd.MinimalPiecesByProduct)
            {
                var toItem = to.TOvaluesProducts.FirstOrDefault(x => x.Product.Id == min.Key);
                canApply &= toItem != null && toItem.Value >= min.Value;
                // Net value after line and order discounts. Example: price 10, 5 pieces, Discount
                // 10, DiscountNonLeg 5, order discount 0 gives 50 × 0.85 = 42.5.
                condVRN += toItem == null ? 0 : ((toItem.Price ?? toItem.TOitem.Price ?? 0) * toItem.Value) * (1 - (toItem.Discount ?? 0) / 100 - (toItem.DiscountNonLeg / 100)) * (1 - (to.Values.AppliedDiscount ?? 0) / 100);
            }

            var canApplyBrand = true;
            if (prd.ConditionalBrandId != null)
            {
                canApplyBrand =
                    prd.ConditionalBrandMinPieces <= to.TOvaluesProducts.Where(x => x.Product.Brand.Id == prd.ConditionalBrandId.Value).Sum(x => x.Value);
            }

            var canApplyGroup = true;
            if (prd.ConditionalProductGroupId != null)
            {
                // If the group is not found the sum stays 0, so the condition fails unless its
                // minimum is 0 or less.
                var sumGroup = 0;
                var grp = ProductGroups.ET.FindById(prd.ConditionalProductGroupId.Value);
                if (grp != null)
                {
                    foreach (var prod in grp.Items.Select(x => x.Product.Id).ToList())
                    {
                        var toItem = to.TOvaluesProducts.FirstOrDefault(x => x.Product.Id == prod);
                        // Only the first line per product is counted, so duplicate lines of one
                        // product add pieces once.
                        sumGroup += toItem?.Value ?? 0;
                    }
                }

                canApplyGroup = sumGroup >= prd.ConditionalProductGroupMinPieces;
            }

            // Each bound that is null is skipped; with no listed products condVRN is 0, so a
            // positive MinimalVRNByListedProducts fails.
            if ((
                (prd.PiecesFrom == null || qty >= prd.PiecesFrom) &&
                 (prd.PiecesTo == null || qty <= prd.PiecesTo) &&
                 (prd.MinimalBrutoFrom == null || total >= prd.MinimalBrutoFrom) &&
                 (prd.MinimalBrutoTo == null || total <= prd.MinimalBrutoTo) &&
                 (prd.MinimalVRN == null || VRN >= prd.MinimalVRN) &&
                 (prd.MinimalVRNByListedProducts == null || condVRN >= prd.MinimalVRNByListedProducts)
                )
                && canApply && canApplyGroup && canApplyBrand)
            {

                // Discount money already granted on the matched lines through Discount.
                var baseTotal = prdInTO.Sum(x => (x.Price * x.Value) * x.Discount / 100);


                // Lines with zero pieces get no candidate, so they fall back to the other branch
                // in Validate.
                foreach (var toItem in prdInTO.Where(x => x.Value > 0))
                {
                    if (!AvailableDiscountsOnItems.ContainsKey(toItem.Id))
                    {
                        AvailableDiscountsOnItems.Add(toItem.Id, new List<AplicableDiscount>());
                    }

                    // Remaining allowance in percent. Example: MaxDiscount 15, 10 pieces at 20
                    // with Discount 10 gives baseTotal 20, total 200, so 15 − 10 = 5; with total 0
                    // the full MaxDiscount remains.
                    decimal? calculated = prd.MaxDiscount - (total > 0 ? (baseTotal / total) * sumDiscounts : 0);
                    AvailableDiscountsOnItems[toItem.Id].Add(new AplicableDiscount()
                    {
                        MaxDiscount = prd.MaxDiscount,
                        IsAppliedDirectlyToDiscount=prd.IsAppliedDirectlyToDiscount,
                        MaxDiscountCalculated = calculated ??0,
                        ApplyAutomatically = prd.IsAppliedAutomatically
                    });
                }
            }
            

            return true;
        }

        /// <summary>
        /// Returns false only when a manual limit is exceeded and the line cannot be capped by
        /// changing a single discount field.
        /// </summary>
        private bool ApplyDiscount(TOtemplateInstanceBO to, TOValueVO item, AplicableDiscount prd)
        {
            if (prd.ApplyAutomatically)
            {
                if (FidelityDiscountModifyingTemplates.Contains(to.Values.TOtemplate.Id))
                {
                    // A user-edited DiscountNonLeg is kept unless it exceeds the calculated
                    // remainder.
                    if (!item.DiscountNonLegEdited ||
                        item.DiscountNonLeg > prd.MaxDiscountCalculated)
                    {

                        item.DiscountNonLeg = prd.MaxDiscountCalculated;
                    }
                }
                else
                {
                    // Direct limits replace Discount with the maximum; the others add the maximum
                    // to the existing Discount.
                    if (prd.IsAppliedDirectlyToDiscount)
                    {
                        item.Discount = prd.MaxDiscount;
                    }
                    else
                    {
                        item.Discount = item.Discount + prd.MaxDiscount;

                    }
                }
                item.ModifiedByValidator = true;

                ModifiedItems.Add(item.Product.Id);
            }
            else
            {
                // Manual limits only cap discounts that exceed the maximum; lines within it are
                // left as they are.
                if ((item.Discount ?? 0) + item.DiscountNonLeg > prd.MaxDiscount)
                {
                    // Example: Discount 20, DiscountNonLeg 0, maximum 15 sets Discount to 15.
                    if (item.Discount != null && item.Discount > prd.MaxDiscount && item.DiscountNonLeg == 0)
                    {
                        item.Discount = prd.MaxDiscount;
                        item.ModifiedByValidator = true;
                        ModifiedItems.Add(item.Product.Id);
                    }
                    else if (item.Discount == null || item.Discount == 0)
                    {
                        // With no line Discount, only DiscountNonLeg is capped.
                        if (item.DiscountNonLeg > prd.MaxDiscount)
                        {
                            item.DiscountNonLeg = prd.MaxDiscount;
                            item.ModifiedByValidator = true;
                            ModifiedItems.Add(item.Product.Id);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Both discounts set and together above the maximum, for example 10 and 8
                        // against 15, is reported as an error by the caller.
                        return false;
                    }
                }
            }

            return true;
        }


    }

    /// <summary>
    /// One candidate limit recorded for an order line; MaxDiscountCalculated is the limit minus the
    /// average discount already on its matched lines.
    /// </summary>
    public class AplicableDiscount
    {
        public bool ApplyAutomatically { get; set; }

        public decimal MaxDiscount { get; set; }

        public decimal MaxDiscountCalculated { get; set; }

        public bool IsAppliedDirectlyToDiscount { get; set; }
    }
    /// <summary>
    /// Holds a total-discount limit defined by period, templates, brand, profile, piece range and
    /// minimal gross amount.
    /// </summary>
    public class RenraTro_TotalDiscount
    {

        public PeriodVO Period { get; set; }

        public List<Guid> TOTemplates { get; set; }

        public Guid BrandId { get; set; }

        public Guid? ProfileId { get; set; }

        public string ProfileValue { get; set; }

        public int PiecesFrom { get; set; }
        public int? PiecesTo { get; set; }

        public decimal? BrutoMinimal { get; set; }

        public decimal MaximalTotalFid { get; set; }
    }
}
