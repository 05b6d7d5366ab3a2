/*
 * Computes per-item special-offer discounts for a transfer order. It narrows the offer list cached
 * for the order's day and template to offers that fit the institution and distributor. It then
 * resets the items' discount fields and applies non-cumulative STANDARD offers to Discount and
 * ADDITIONAL offers to DiscountNoleg, and finally runs the base calculation. STANDARD must run
 * first, because the additional step caps DiscountNoleg at 100 minus the Discount it set and uses
 * the unit price it may have replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class FentafenROCalculator : BaseCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<FentafenROCalculator>();
        private const string Standard = "STANDARD";
        private const string Additional = "ADDITIONAL";


        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            Log.Verbose(string.Format("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ", order.Id, order.Institution?.Name, order.Date.ToString(), order.DistributorName));
            // With neither an institution object nor an id, no offer can be matched, so the order
            // is returned as is: no reset and no base calculation.
            if (order.Institution == null && order.InstitutionId == Guid.Empty)
                return order;
            // The navigation object is non-null here, because the previous check returned when
            // both it and the id were missing.
            if (order.InstitutionId == Guid.Empty)
                order.InstitutionId = order.Institution.Id;
 

            var filter = new SpecialOffersSearchFilterDto
            {
                DistributorId = order.DistributorId,
                InstitutionId = order.InstitutionId,
                TemplateId = order.TemplateId
            };

            // Only the calendar day of the order date goes into the key, so orders on the same day
            // and template share one offer list.
            var dateKey = new DateIdKey
            {
                Date = filter.Date.HasValue ? filter.Date.Value : order.Date.Date,
                Id = filter.TemplateId,
            };

            var allOffersList = GetAllSpecialOffers(filter, SpecialOffers.ET[dateKey]);
                

            // Every recalculation starts from cleared values, but a DiscountNoleg edited by hand
            // keeps its value, default and maximum.
            foreach (var item in order.Items)
            {
                item.Discount = 0;
                if (!item.DiscountNolegEdited)
                {
                    item.DiscountNoleg = 0;
                    item.DefaultDiscount = null;
                    item.MaxDiscount = 0;
                }

                item.StoredDiscount = null;
                item.DistributorActionCode = "";
                item.DistributorActionCode2 = "";
                item.SalesDiscountId = null;
                item.SalesDiscountId2 = null;
            }
            ProcessStandard(allOffersList, order);
            ProcessAdditional(allOffersList, order);

            // Runs after all item discounts are final, so the base calculation sees the values set
            // above.
            base.Calculate(order);

            return order;
        }

        /// <summary>
        /// Items without a manual noleg discount get the best qualifying ADDITIONAL offer. Edited
        /// items keep their value and only have their bounds refreshed, even when no offer applies.
        /// </summary>
        private void ProcessAdditional(IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
        {
            //1. Prejde po položkách a nájde Settlement Self Actions pre položky, ktoré nemajú nastavený Discount Noleg    
            //2. Prejde po položkách a prepočíta Discount Noleg na položkách, ktoré sú noleg 
            foreach (var item in order.Items.Where(c => !c.DiscountNolegEdited))
            {
                var offersForProduct = GetAplicableNonCumulative(item, allOffers, Additional);

                if (offersForProduct.Count() > 0)
                    ApplyAdditional(item, offersForProduct);
            }

            foreach (var item in order.Items.Where(c => c.DiscountNolegEdited))
            {
                var offersForProduct = GetAplicableNonCumulative(item, allOffers, Additional);
                AdjustAdditional(item, offersForProduct);
            }
        }

        /// <summary>
        /// Picks the highest percentage among offers whose Paid does not exceed Amount; on equal
        /// percentages the later offer wins, because only a strictly lower one is skipped. Example:
        /// Discount 30 and an 80% offer give DiscountNoleg min(80, 70) = 70, MaxDiscount 70 and
        /// DefaultDiscount 80.
        /// </summary>
        private void ApplyAdditional(TransferOrderItemDto item, List<SpecialOfferDetailDto> offersForProduct)
        {
            decimal bestDiscount = 0;

            item.SalesDiscountId2 = null;
            foreach (var specialofferdto in offersForProduct)
            {
                // With a null Paid the lifted comparison is false, so the offer is not skipped.
                if (item.Amount < specialofferdto.Paid)
                    continue;

                if (specialofferdto.Percentage < bestDiscount)
                    continue;

                bestDiscount = specialofferdto.Percentage.Value;

                item.SalesDiscountId2 = specialofferdto.Id;
                item.DistributorActionCode2 = specialofferdto.DistributorCode;
                item.DiscountNoleg = Math.Min(specialofferdto.Percentage.Value, 100 - item.Discount);
                item.DefaultDiscount = specialofferdto.Percentage.Value;
                item.MaxDiscount = (100 - item.Discount);
            }
        }

        /// <summary>
        /// Example: DiscountNoleg 50 with Discount 60 is clamped to 40 and MaxDiscount becomes 40.
        /// Without a qualifying offer DefaultDiscount becomes 0.
        /// </summary>
        private void AdjustAdditional(TransferOrderItemDto item, List<SpecialOfferDetailDto> offersForProduct)
        {
            SpecialOfferDetailDto best = null;
            foreach (var specialofferdto in offersForProduct)
            {
                if (!(item.Amount < specialofferdto.Paid))
                {
                    if (best != null && specialofferdto.Percentage.Value < best.Percentage.Value)
                        continue;

                    best = specialofferdto;
                }
            }

            var discMax = 100 - item.Discount;
            if (item.DiscountNoleg > discMax)
                item.DiscountNoleg = discMax;
            item.DefaultDiscount = best != null ? best.Percentage.Value : 0;
            item.MaxDiscount = (discMax);

        }

        /// <summary>
        /// Items with no qualifying offer keep the values reset in Calculate.
        /// </summary>
        private void ProcessStandard(IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
        {
            foreach (var item in order.Items)
            {
                var offersForProduct = GetAplicableNonCumulative(item, allOffers, Standard);

                if (offersForProduct.Count() > 0)
                    ApplyStandard(item, offersForProduct);
            }
        }

        /// <summary>
        /// Keeps offers of the given type that are not cumulative and belong to the item's product,
        /// subject to inclusive piece and value thresholds. Example: Amount 10 at UnitPrice 2.5
        /// gives value 25, so an offer with ValueLevelFrom 30 is dropped and one with
        /// PiecesLevelFrom 10 is kept.
        /// </summary>
        private List<SpecialOfferDetailDto> GetAplicableNonCumulative(TransferOrderItemDto item, IList<SpecialOfferDetailDto> allOffers, string type)
        {
            var offersForProduct = new List<SpecialOfferDetailDto>();
            foreach (var specialofferdto in allOffers.Where(x => x.Type.Key == type && x.IsCumulative == false && x.ProductId == item.ProductId))
            {
                var totalAmount = item.Amount * item.UnitPrice;

                var totalNumberOfItems = item.Amount;

                if (specialofferdto.PiecesLevelFrom.HasValue && specialofferdto.PiecesLevelFrom > totalNumberOfItems)
                    continue;

                if (specialofferdto.ValueLevelFrom.HasValue && specialofferdto.ValueLevelFrom > totalAmount)
                    continue;

                offersForProduct.Add(specialofferdto);
            }

            return offersForProduct;
        }

        /// <summary>
        /// Uses the same selection rule as ApplyAdditional, but writes Discount, the first action
        /// code and the first discount id.
        /// </summary>
        private void ApplyStandard(TransferOrderItemDto item, List<SpecialOfferDetailDto> offersForProduct)
        {
            decimal bestDiscount = 0;

            item.SalesDiscountId = null;
            foreach (var specialofferdto in offersForProduct)
            {
                if (item.Amount < specialofferdto.Paid)
                    continue;

                if (specialofferdto.Percentage < bestDiscount)
                    continue;

                bestDiscount = specialofferdto.Percentage.Value;

                item.SalesDiscountId = specialofferdto.Id;
                item.DistributorActionCode = specialofferdto.DistributorCode;
                item.Discount = specialofferdto.Percentage.Value;
                
                item.MaxDiscount = (100 - item.Discount);

                // A null or zero offer price leaves the unit price alone; any other price replaces
                // it and so feeds the later value thresholds.
                if (specialofferdto.Price != null && specialofferdto.Price != 0)
                    item.UnitPrice = specialofferdto.Price.Value;
            }
        }

        /// <summary>
        /// Offers with no InstitutionId or DistributorId are general and match any order. The
        /// product is compared only when the filter carries one.
        /// </summary>
        private IList<SpecialOfferDetailDto> GetAllSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            IList<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
            foreach (var spof in list)
            {
                if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId.HasValue)
                    continue;

                if (spof.DistributorId != filter.DistributorId && spof.DistributorId.HasValue)
                    continue;

                if (spof.ProductId != filter.ProductId && filter.ProductId.HasValue)
                    continue;

                string targetKey = null;
                if (filter.Profiles != null)
                {
                    var profile = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
                    if (profile != null)
                        targetKey = profile.Value;
                }

                // The && binds tighter than ||. An offer without TargetKeyType is always kept;
                // otherwise a profile with a matching ItemId must exist and its value must appear
                // in TargetKeys, compared case-insensitively under the current culture.
                if (!spof.TargetKeyType.HasValue || targetKey != null && spof.TargetKeys.Contains(targetKey, StringComparer.CurrentCultureIgnoreCase))
                    result.Add(spof);
            }

            return result;
        }
    }
}
