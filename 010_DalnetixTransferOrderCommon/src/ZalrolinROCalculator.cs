/*
 * Works out discounts and free pieces for the items of a transfer order from cached special
 * offers. Calculate picks the offer list by template and date, narrows it by institution,
 * distributor and profile keys, clears earlier results, then runs three passes in a fixed order:
 * campaign, promo, ratio. Each pass first tries cumulative offers, whose thresholds are checked
 * against product-group totals, then falls back to per-item non-cumulative offers. The passes
 * write to the same item fields, so their order matters: a ratio offer that gives free pieces
 * clears the ids and codes set by the earlier passes. GetSpecialOffers is a separate entry point
 * that returns the ratio offers valid for a filter.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class ZalrolinROCalculator : BaseCalculator
    {
        static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinROCalculator>();

        /// <summary>
        /// These constants are compared with each offer's Type.Key to decide which pass handles the
        /// offer.
        /// </summary>
        private const string Campaign = "CAMPAIGN";
        private const string Promo = "PROMO";
        private const string Ratio = "RATIO";
        protected IProductSearchService ProductSearchService { get; set; }
        protected IManageOrderService ManageOrderService { get; set; }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            Log.Verbose("---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} "
                , order.Id
                , order.Institution?.Name
                , order.Date
                , order.DistributorName);
            // Without an institution there is no id or profile list to filter by, so the order is
            // returned untouched: items are not reset and base.Calculate is not called.
            if (order.Institution == null)
            {
                return order;
            }
            SpecialOffersSearchFilterDto filter = new SpecialOffersSearchFilterDto();
            filter.DistributorId = order.DistributorId;
            filter.InstitutionId = order.Institution.Id;
            filter.Profiles = order.Institution.SpecialOffersItems;
            filter.TemplateId = order.TemplateId;

            // The cache key falls back to the order's date with the time part dropped when the
            // filter has no date, so all orders for one template on one day share an entry.
            var key = new DateIdKey
            {
                Date = filter.Date.HasValue ? filter.Date.Value : order.Date.Date
                ,
                Id = filter.TemplateId
            };
            // Offers come from the cache for this template and date and are then narrowed to this
            // institution and distributor.
            var offers = GetAllSpecialOffers(filter, SpecialOffers.ET[key]);

            // Clears results from any earlier calculation so stale offer ids and codes do not
            // survive. Manually edited no-leg discounts are kept. FreePieces is reset too, so the
            // promotion pass does not see free pieces from a previous run.
            foreach (var orderItem in order.Items)
            {
                orderItem.Discount = 0;
                if (!orderItem.DiscountNolegEdited)
                {
                    orderItem.DiscountNoleg = 0;
                    orderItem.MaxDiscount = 0;
                }
                orderItem.StoredDiscount = null;
                orderItem.DistributorActionCode = "";
                orderItem.DistributorActionCode2 = "";
                orderItem.SalesDiscountId = null;
                orderItem.SalesDiscountId2 = null;
                orderItem.FreePieces = 0;
            }

            // Campaign runs before promo because a campaign price can change UnitPrice, and
            // promo's value thresholds are then computed with the new price. Ratio runs last so
            // that ApplyFree can clear what the first two passes set.
            ProcessCampaign(offers, order);
            ProcessPromo(offers, order);
            FilterRatio(offers, order);

            base.Calculate(order);
            return order;
        }

        /// <summary>
        /// Rebuilds item.SpecialOffers on every run from the ratio offers for the item's product:
        /// the cumulative ones that qualify on group totals plus the non-cumulative ones that
        /// qualify on the item alone.
        /// </summary>
        private void FilterRatio(IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
        {
            var cumulativeOffers = GetAplicableCumulative(allOffers, Ratio, order);

            foreach (var item in order.Items)
            {
                //im finding applicable offers
                item.SpecialOffers = cumulativeOffers.Where(x => x.ProductId == item.ProductId).ToList();
                foreach (var offer in GetAplicableNonCumulative(item, allOffers, Ratio))
                {
                    item.SpecialOffers.Add(offer);
                }

                //im setting the selected offer
                if (item.SelectedRatio.HasValue)
                {
                    //first im trying to find offer based on selection
                    var selected = item.SpecialOffers.FirstOrDefault(x => x.Id == item.SelectedRatio.Value);
                    // If a stored selection is no longer in the list, no free pieces are given and
                    // nothing falls back to a single offer; SelectedRatio keeps its old value.
                    if (selected != null)
                    {
                        //then applying the found offer
                        ApplyFree(item, selected);
                    }
                }
                //if there is just one offer then it should be automatically selected, just to optimize a bit
                else if (item.SpecialOffers.Count == 1)
                {
                    // With two or more offers and no selection, nothing is applied until one is
                    // chosen.
                    ApplyFree(item, item.SpecialOffers[0]);
                }

            }
        }

        /// <summary>
        /// Worked example: Amount 25, Paid 10, Free 1 gives 25 / 10 = 2 by integer division, times
        /// 1, so 2 free pieces. Amount is truncated to int first. A null Paid or Free makes .Value
        /// throw, and a Paid of 0 throws on division.
        /// </summary>
        private void ApplyFree(TransferOrderItemDto item, SpecialOfferDetailDto selected)
        {
            int free = ((int)item.Amount / selected.Paid * selected.Free).Value;
            item.FreePieces = free;
            // Free pieces replace the promo and campaign results, so their ids, codes and no-leg
            // discount are cleared here. Discount itself is left as it is.
            item.DiscountNoleg = 0;
            item.MaxDiscount = 0;
            item.StoredDiscount = null;
            item.DistributorActionCode = "";
            item.DistributorActionCode2 = "";
            item.SalesDiscountId = null;
            item.SalesDiscountId2 = null;
            // Storing the id lets the next run reselect this offer through SelectedRatio.
            item.SelectedRatio = selected.Id;
        }

        /// <summary>
        /// Sets the no-leg discount fields (DiscountNoleg, MaxDiscount, SalesDiscountId2), leaving
        /// the campaign's Discount alone.
        /// </summary>
        private void ProcessPromo(IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
        {
            var cumulativeOffers = GetAplicableCumulative(allOffers, Promo, order);

            if (cumulativeOffers.Count > 0)
            {
                // Cumulative promos reach only items that were not manually edited and are flagged
                // UseInFinancialBonus.
                foreach (var item in order.Items.Where(c => !c.DiscountNolegEdited && c.FreePieces == 0 && c.UseInFinancialBonus))
                {
                    var offersForProduct = cumulativeOffers.Where(x => x.ProductId == item.ProductId).ToList();
                    //posto mogu bit dvije promocije u igri, svrha nase manipulacije je da ostavimo rabat koji je veci
                    if (offersForProduct.Count > 0)
                    {
                        ApplyPromo(item, offersForProduct);
                    }
                }

            }

            // The fallback covers every item not edited and still without a promo id after the
            // cumulative pass, whether or not it is flagged UseInFinancialBonus.
            foreach (var item in order.Items.Where(x => !x.SalesDiscountId2.HasValue && !x.DiscountNolegEdited && x.FreePieces == 0))
            {
                //didnt find anything so search for best possible offer not including
                //cumulative ones
                var allProductOffers = GetAplicableNonCumulative(item, allOffers, Promo);
                if (allProductOffers.Count > 0)
                {
                    ApplyPromo(item, allProductOffers);
                }

            }
        }



        /// <summary>
        /// Keeps the qualifying offer with the highest percentage, and ties go to the later offer.
        /// Example with Amount 20: offers (Paid 10, 5%), (Paid 30, 8%) and (Paid null, 5%) end with
        /// the third, because the second fails the quantity check and 5 &gt;= 5 replaces the first.
        /// </summary>
        private void ApplyPromo(TransferOrderItemDto item, List<SpecialOfferDetailDto> offersForProduct)
        {
            decimal currentMax = 0;
            //bitno je da se resetira promotion prije aplikacije, ukloniti iz ostalih
            item.SalesDiscountId = null;
            foreach (var offersForProd in offersForProduct)
            {
                // Paid acts as a minimum quantity, and a null Paid means there is no minimum.
                if (item.Amount >= offersForProd.Paid || offersForProd.Paid == null)
                {
                    // currentMax starts at 0, so an offer with a negative percentage is never
                    // chosen. A null Percentage throws.
                    if (offersForProd.Percentage.Value >= currentMax)
                    {
                        currentMax = offersForProd.Percentage.Value;
                        item.SalesDiscountId2 = offersForProd.Id;
                        item.DistributorActionCode2 = offersForProd.DistributorCode;
                        item.DiscountNoleg = offersForProd.Percentage.Value;
                        item.MaxDiscount = offersForProd.Percentage.Value;
                        // A non-zero offer price replaces the item's unit price. Each new best
                        // offer that has a price overwrites it again.
                        if (offersForProd.Price != null && offersForProd.Price != 0)
                        {
                            item.UnitPrice = offersForProd.Price.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the campaign fields (Discount, SalesDiscountId, DistributorActionCode). Cumulative
        /// offers qualify on group totals, so ApplyCampaign still checks each offer's Paid against
        /// the single item.
        /// </summary>
        private void ProcessCampaign(IList<SpecialOfferDetailDto> allOffers, TransferOrderDto order)
        {
            var cumulativeOffers = GetAplicableCumulative(allOffers, Campaign, order);

            if (cumulativeOffers.Count > 0)
            {
                foreach (var item in order.Items)
                {
                    var offersForProduct = cumulativeOffers.Where(x => x.ProductId == item.ProductId).ToList();
                    //posto mogu bit dvije promocije u igri, svrha nase manipulacije je da ostavimo rabat koji je veci
                    if (offersForProduct.Count > 0)
                    {
                        ApplyCampaign(item, offersForProduct);
                    }
                }

            }

            // An item reaches the fallback when no cumulative campaign qualified for it, because
            // ApplyCampaign clears SalesDiscountId and sets it only on a match.
            foreach (var item in order.Items.Where(x => !x.SalesDiscountId.HasValue))
            {
                //didnt find anything so search for best possible offer not including
                //cumulative ones
                var allProductOffers = GetAplicableNonCumulative(item, allOffers, Campaign);
                if (allProductOffers.Count > 0)
                {
                    ApplyCampaign(item, allProductOffers);
                }

            }
        }

        /// <summary>
        /// Keeps the offers of the given type for the item's product that are not cumulative and
        /// whose piece and value thresholds are met by this item alone. A null threshold is not
        /// checked.
        /// </summary>
        private List<SpecialOfferDetailDto> GetAplicableNonCumulative(TransferOrderItemDto item, IList<SpecialOfferDetailDto> allOffers, string type)
        {
            List<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
            foreach (var action in allOffers.Where(
                                    x => x.Type.Key == type
                                        && x.IsCumulative == false //koji nisu kumulativni
                                        && x.ProductId == item.ProductId //koj se odnose na produkt iz orderIteama
                                        ))
            {
                // Example: Amount 10 at UnitPrice 5 gives orderValue 50, so an offer with
                // ValueLevelFrom 60 is skipped and one with PiecesLevelFrom 10 is kept.
                var orderValue = item.Amount * item.UnitPrice;
                var orderPieces = item.Amount;

                if (action.PiecesLevelFrom != null && action.PiecesLevelFrom > orderPieces)
                {
                    continue;
                }

                if (action.ValueLevelFrom != null && action.ValueLevelFrom > orderValue)
                {
                    continue;
                }
                result.Add(action);
            }

            return result;

        }

        /// <summary>
        /// Returns cumulative offers of the given type without matching them to a product. Callers
        /// pick out each item's offers by ProductId afterwards.
        /// </summary>
        private List<SpecialOfferDetailDto> GetAplicableCumulative(IList<SpecialOfferDetailDto> allOffers, string type, TransferOrderDto order)
        {
            var result = new List<SpecialOfferDetailDto>();

            foreach (var action in allOffers.Where(x => x.Type.Key == type
                                        //za svaku akciju se trebaju provjeriti da time da se npr mozda za grupu u orderu
                                        //postojeci value bude veci od aktualnog ako se uzme u obzir samo 1 item a ne kompla ordeer
                                        && x.IsCumulative == true //koji su kumulativni
                                        ))
            {
                // Totals over every order item in the offer's product group. For example, items of
                // 4 at 10 and 6 at 5 in the group give sum 70 and pieceCount 10.
                var sum = order.Items.Where(x => ProductGroups.ET[action.ProductGroupId].Items.Select(z => z.Product.Id).Contains(x.Product.Id)).Sum(x => x.Amount * x.UnitPrice);
                var pieceCount = order.Items.Where(x => ProductGroups.ET[action.ProductGroupId].Items.Select(z => z.Product.Id).Contains(x.Product.Id)).Sum(x => x.Amount);
                // Using the group totals from the example above, a PiecesLevelFrom of 12 skips the
                // offer (10 pieces), while a ValueLevelFrom of 60 is met (sum 70).
                if (action.PiecesLevelFrom != null && action.PiecesLevelFrom > pieceCount)
                {
                    continue;
                }

                if (action.ValueLevelFrom != null && action.ValueLevelFrom > sum)
                {
                    continue;
                }

                result.Add(action);
            }
            return result;

        }

        private void ApplyCampaign(TransferOrderItemDto item, List<SpecialOfferDetailDto> offersForProduct)
        {
            decimal currentMax = 0;
            //bitno je da se resetira promotion prije aplikacije, ukloniti iz ostalih
            item.SalesDiscountId = null;
            foreach (var offersForProd in offersForProduct)
            {
                if (item.Amount >= offersForProd.Paid || offersForProd.Paid == null)
                {
                    if (offersForProd.Percentage.Value >= currentMax)
                    {
                        currentMax = offersForProd.Percentage.Value;
                        item.SalesDiscountId = offersForProd.Id;
                        item.DistributorActionCode = offersForProd.DistributorCode;
                        item.Discount = offersForProd.Percentage.Value;
                        if (offersForProd.Price != null && offersForProd.Price != 0)
                        {
                            item.UnitPrice = offersForProd.Price.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same institution, distributor, product and profile filtering as
        /// GetSpecialOffers, but without a ValidFrom check and for all offer types. Dates enter
        /// only through the cache key that Calculate uses to choose the input list.
        /// </summary>
        private IList<SpecialOfferDetailDto> GetAllSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            IList<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
            foreach (var spof in list)
            {
                // An offer with a null InstitutionId or DistributorId applies to every institution
                // or distributor. A product restriction applies only when the filter sets a
                // ProductId.
                if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId != null)
                {
                    continue;
                }
                if (spof.DistributorId != filter.DistributorId && spof.DistributorId != null)
                {
                    continue;
                }
                if (spof.ProductId != filter.ProductId && filter.ProductId != null)
                {
                    continue;
                }
                string conditionKeys = null;
                if (filter.Profiles != null)
                {
                    // The first profile entry whose ItemId equals the offer's target key type
                    // supplies the value that must appear among the offer's TargetKeys.
                    var val = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
                    if (val != null)
                    {
                        conditionKeys = val.Value;
                    }
                }

                // Untargeted offers are always kept. A targeted offer is kept only if the profile
                // value is found, compared case-insensitively under the current culture; if no
                // profile entry matches, the offer is dropped.
                if (spof.TargetKeyType == null || (conditionKeys != null && spof.TargetKeys.Contains(conditionKeys, StringComparer.CurrentCultureIgnoreCase)))
                {
                    result.Add(spof);
                }
            }
            return result;
        }

        public override IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            IList<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
            foreach (var spof in list)
            {
                if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId != null)
                {
                    continue;
                }
                if (spof.DistributorId != filter.DistributorId && spof.DistributorId != null)
                {
                    continue;
                }
                if (spof.ProductId != filter.ProductId && filter.ProductId != null)
                {
                    continue;
                }
                // An offer is skipped if it starts after the filter's date, or after today when
                // the filter has no date. For example, an offer valid from tomorrow is left out of
                // today's results.
                if (spof.ValidFrom != null && spof.ValidFrom > (filter.Date != null ? filter.Date.Value : DateTime.Today))
                {
                    continue;
                }
                string conditionKeys = null;
                if (filter.Profiles != null)
                {
                    var val = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
                    if (val != null)
                    {
                        conditionKeys = val.Value;
                    }
                }

                if (spof.TargetKeyType == null || (conditionKeys != null && spof.TargetKeys.Contains(conditionKeys, StringComparer.CurrentCultureIgnoreCase)))
                {
                    // Only ratio offers are returned, so campaign and promo offers never appear in
                    // this result.
                    if (spof.Type.Key == Ratio)
                    {
                        result.Add(spof);
                    }
                }
            }
            return result;
        }
    }
}
