/*
 * Attaches qualifying special offers to each line of a transfer order and has the base class price
 * those lines, and separately fills G2N lowered prices and financial bonuses. Calculate builds a
 * search filter from the order, narrows the offers found for the order's date and template through
 * GetSpecialOffers, then checks cumulative offers against product-group totals and the other
 * offers against the individual line. It resets each line's chosen discount when that discount is
 * no longer offered, then calls CalculateItem and SpecialCalculation. GetG2NDetail works on its
 * own and needs the provider and the three key lists set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.TransferOrder.Common
{
    public class GaltevanCZCalculator : BestRatioCalculator
    {
        /// <summary>
        /// Queried only by GetG2NDetail, which throws if this is unset.
        /// </summary>
        protected IG2NProvider G2NProvider { get; set; }

        /// <summary>
        /// Price types whose G2N rows set LoweredPrice first; secondary types apply only to
        /// products with no primary row.
        /// </summary>
        public List<string> PrimaryPriceTypeKeys { get; set; }

        public List<string> SecondaryPriceTypeKeys { get; set; }

        /// <summary>
        /// Bonus types for FinancialBonus, applied independently of the price lists.
        /// </summary>
        public List<string> PrimaryBonusTypeKeys { get; set; }

        /// <summary>
        /// Used by the positive targeting check: a profile entry matches when its item id equals
        /// the offer's key type and its value equals the key, ignoring case ordinally.
        /// </summary>
        private static readonly GenericEqualityComparer<DFItemValueDto> SpecialOffersComparer = new GenericEqualityComparer<DFItemValueDto>(
            (x, y) => x.ItemId == y.ItemId && string.Equals(x.Value, y.Value, StringComparison.OrdinalIgnoreCase));

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            // Orders with no institution, or whose template FSM type is TO_DOBROPIS, are returned
            // with their items untouched. The institution check must come first because the filter
            // below dereferences order.Institution.
            if (order.Institution == null)
            {
                return order;
            }
            else if (order.Template.FSMTypeKey == "TO_DOBROPIS")
            {
                return order;
            }

            var filter = new SpecialOffersSearchFilterDto
            {
                DistributorId = order.DistributorId,
                InstitutionId = order.Institution.Id,
                Profiles = order.Institution.SpecialOffersItems,
                TemplateId = order.TemplateId,
                Date = order.Date
            };

            var specialOffers = GetSpecialOffers(filter, SpecialOffers.ET[new DateIdKey { Date = filter.Date ?? order.Date.Date, Id = filter.TemplateId }]);

            var cumulativeOffers = new List<SpecialOfferDetailDto>();

            // Cumulative offers qualify on totals across their product group, not on one line, so
            // they are evaluated once before the item loop. Both the offer's group and its
            // optional conditional group must reach their levels.
            foreach (var offer in specialOffers.Where(x => x.IsCumulative))
            {
                if (!IsPassingLevelsForProductGroup(order, offer.ProductGroupId, offer.PiecesLevelFrom, offer.ValueLevelFrom))
                {
                    continue;
                }

                if (offer.ConditionalProductGroupId != null && !IsPassingLevelsForProductGroup(order, offer.ConditionalProductGroupId.Value, offer.ConditionalProductGroup_PiecesLevelFrom, offer.ConditionalProductGroup_ValueLevelFrom))
                {
                    continue;
                }
                cumulativeOffers.Add(offer);
            }

            foreach (var item in order.Items)
            {
                var itemOffers = new List<SpecialOfferDetailDto>();
                foreach (var offer in specialOffers.Where(x => !x.IsCumulative && x.ProductId == item.ProductId))
                {
                    // A null level is no constraint. Example: 12 pieces at 25 give a total of 300,
                    // so an offer needing 10 pieces and 250 in value passes, while 8 pieces fails
                    // the piece level.
                    var itemTotal = item.Amount * item.UnitPrice;
                    var itemAmount = item.Amount;
                    if (offer.PiecesLevelFrom != null && offer.PiecesLevelFrom > itemAmount)
                    {
                        continue;
                    }
                    if (offer.ValueLevelFrom != null && offer.ValueLevelFrom > itemTotal)
                    {
                        continue;
                    }
                    if (offer.ConditionalProductGroupId != null && !IsPassingLevelsForProductGroup(order, offer.ConditionalProductGroupId.Value, offer.ConditionalProductGroup_PiecesLevelFrom, offer.ConditionalProductGroup_ValueLevelFrom))
                    {
                        continue;
                    }
                    itemOffers.Add(offer);
                }
                // Pridani kumulativnich nabidek
                itemOffers.AddRange(cumulativeOffers.Where(x => x.ProductId == item.ProductId));
                // Cumulative offers are appended after the per-line ones, and only those for this
                // line's product.
                item.SpecialOffers = itemOffers;
                // A discount chosen earlier but absent from the current offers is cleared along
                // with its action code, discount and free pieces, so no stale discount survives
                // recalculation.
                if (!item.SpecialOffers.Any(x => x.Id == item.SalesDiscountId))
                {
                    item.SalesDiscountId = null;
                    item.DistributorActionCode = string.Empty;
                    item.Discount = 0;
                    item.FreePieces = 0;
                }

                // Only lines with at least one offer go through CalculateItem and are flagged; the
                // others keep the reset values.
                if (itemOffers.Count > 0)
                {
                    CalculateItem(item, itemOffers, calculateBestRatio: true);
                    item.IsAddedByCalculator = true;
                }
            }

            // Runs after every line has its offers, so it can work on the whole order.
            SpecialCalculation(order);

            return order;
        }

        /// <summary>
        /// Group lines are order lines whose product is in the group with a validity range covering
        /// the order date, both ends inclusive. Pieces count all such lines, but value sums only
        /// lines with no sales discount chosen. Example: 5 at 10 without a discount and 3 at 20
        /// with one give 8 pieces and a value of 50, so a piece level of 8 passes and a value level
        /// of 60 fails.
        /// </summary>
        private bool IsPassingLevelsForProductGroup(TransferOrderDto order, Guid productGroupId, int? piecesLevelFrom, decimal? valueLevelFrom)
        {
            var groupItems = order.Items.Where(x => ProductGroups.ET[productGroupId].Items
                .Where(prgIt => prgIt.ValidFrom <= order.Date.Date && prgIt.ValidTo >= order.Date.Date)
                .Select(z => z.Product.Id)
                .Contains(x.Product.Id));

            var groupTotal = groupItems.Where(x => x.SalesDiscountId == null).Sum(x => x.Amount * x.UnitPrice);
            var groupAmount = groupItems.Sum(x => x.Amount);

            if (piecesLevelFrom != null && piecesLevelFrom > groupAmount)
            {
                return false;
            }
            if (valueLevelFrom != null && valueLevelFrom.Value > groupTotal)
            {
                return false;
            }
            return true;
        }

        public override TransferOrderDto GetG2NDetail(Guid distributor, string code, TransferOrderDto order)
        {
            var g2nPrices = G2NProvider.Search(distributor, code);

            var items = order.Items;

            // Rows are limited to products present on the order.
            List<G2NCalculatorDto> primaryPr = g2nPrices.Where(x => items.Select(i => i.ProductId).Contains(x.ProductId) && PrimaryPriceTypeKeys.Contains(x.Type.Key)).ToList();
            // Rows already taken as primary are excluded, so a row whose type is in both lists
            // counts as primary.
            List<G2NCalculatorDto> secondaryPr = g2nPrices.Where(x => !primaryPr.Contains(x) && items.Select(y => y.ProductId).Contains(x.ProductId) && SecondaryPriceTypeKeys.Contains(x.Type.Key)).ToList();

            List<G2NCalculatorDto> primaryBo = g2nPrices.Where(x => items.Select(i => i.ProductId).Contains(x.ProductId) && PrimaryBonusTypeKeys.Contains(x.Type.Key)).ToList();

            foreach (var item in order.Items)
            {
                // Primary rows take precedence over secondary ones. With several rows for a
                // product, the first wins; with none, LoweredPrice keeps its previous value.
                if (primaryPr.Select(p => p.ProductId).Contains(item.ProductId))
                {
                    item.LoweredPrice = primaryPr.Where(y => y.ProductId == item.ProductId).Select(x => x.LoweredPrice).FirstOrDefault();
                }
                else if (secondaryPr.Select(p => p.ProductId).Contains(item.ProductId))
                {
                    item.LoweredPrice = secondaryPr.Where(y => y.ProductId == item.ProductId).Select(x => x.LoweredPrice).FirstOrDefault();
                }
                // FinancialBonus is set independently of the price branch and is left unchanged
                // when no bonus row exists.
                if (primaryBo.Select(p => p.ProductId).Contains(item.ProductId))
                {
                    item.FinancialBonus = primaryBo.Where(y => y.ProductId == item.ProductId).Select(x => x.FinancialBonus).FirstOrDefault();
                }
            }

            return order;
        }

        public override IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            var result = new List<SpecialOfferDetailDto>();

            foreach (var item in list)
            {
                // Negative targeting: an offer is dropped when the profiles hold an entry for its
                // key type whose value is among its keys, compared case-insensitively in the
                // current culture. Null profiles skip both targeting checks.
                if (filter.Profiles != null)
                {
                    DFItemValueDto targetKeyTarget = filter.Profiles.FirstOrDefault(x => x.ItemId == item.TargetKeyType);

                    if (targetKeyTarget != null)
                    {
                        if (item.TargetKeyType != null)
                        {
                            if (item.TargetNegative)
                            {
                                if (item.TargetKeys.Contains(targetKeyTarget.Value, StringComparer.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }

                // The later checks null this reference instead of skipping, so any single failing
                // check excludes the offer.
                var itemToAdd = item;

                // An offer with no distributor or institution applies to all of them; only an
                // explicit mismatch excludes it.
                if (filter.DistributorId != null)
                {
                    if (item.DistributorId != null)
                    {
                        if (item.DistributorId.Value != filter.DistributorId.Value)
                        {
                            itemToAdd = null;
                        }
                    }
                }

                if (filter.InstitutionId != null)
                {
                    if (item.InstitutionId != null)
                    {
                        if (item.InstitutionId.Value != filter.InstitutionId.Value)
                        {
                            itemToAdd = null;
                        }
                    }
                }

                // Unlike the distributor and institution checks, a product filter requires an
                // exact match.
                if (filter.ProductId != null)
                {
                    if (item.ProductId != filter.ProductId.Value)
                    {
                        itemToAdd = null;
                    }
                }

                // An offer not yet valid on the filter date, or on today when no date is given, is
                // excluded.
                if (item.ValidFrom != null)
                {
                    if (item.ValidFrom > (filter.Date ?? DateTime.Today))
                    {
                        itemToAdd = null;
                    }
                }

                // Positive targeting: at least one key must match a profile entry. Example: key
                // type T with keys A and B is kept for a profile entry of T with value b.
                if (filter.Profiles != null)
                {
                    if (item.TargetKeyType != null)
                    {
                        if (!item.TargetNegative)
                        {
                            var targetKeys = item.TargetKeys.Select(x => new DFItemValueDto
                            {
                                ItemId = item.TargetKeyType.Value,
                                Value = x
                            }).ToList();

                            var isIn = false;

                            foreach (var targetKey in targetKeys)
                            {
                                if (filter.Profiles.Contains(targetKey, SpecialOffersComparer))
                                {
                                    isIn = true;
                                    break;
                                }
                            }
                            if (!isIn)
                            {
                                itemToAdd = null;
                            }
                        }
                    }
                }

                if (itemToAdd != null)
                {
                    result.Add(itemToAdd);
                }
            }
            // Kept offers stay in the order of the input list.
            return result;
        }
    }
}
