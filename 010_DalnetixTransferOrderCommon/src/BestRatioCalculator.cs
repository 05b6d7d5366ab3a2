/*
 * Recalculates the special-offer discounts, free pieces and prices of a transfer order's items.
 * Calculate runs the base calculation, then, for orders with an institution and distributor whose
 * template FSM type has a matching FSMConfig, sends each item through CalculateRatio and
 * CalculateRatioIm. CalculateRatioIm clears the item's discount state and, when the item or its
 * template item flags special offers, fetches and filters them through GetSpecialOffers and picks
 * one with CalculateItem and ApplyDiscountOnItem. A template ratio then replaces that offer when
 * it gives at least as many free pieces. AfterCalculate derives each item's price and the order
 * total from the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using System.Globalization;
using Serilog;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Core.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public class BestRatioCalculator : BaseCalculator {

        private static readonly ILogger Log = Serilog.Log.ForContext<BestRatioCalculator>();

        /// <summary>
        /// Its Settings.FSMtypes decides which orders get any ratio work; ExportSettings wraps the
        /// same settings object.
        /// </summary>
        public virtual ISettingsProvider<BestRatioSettings> SettingsProvider { get; set; }

        /// <summary>
        /// Accept products with UnitPrice==zero. Product change must have value, because it can lead to high untracked compensation.
        /// </summary>
        public virtual bool AcceptZeroPrice { get; set; }

        /// <summary>
        /// Neodstranovat darove
        /// </summary>
        protected bool KeepFreePieces { get; set; }

        /// <summary>
        /// Neodstranovat slevy
        /// </summary>
        protected bool KeepDiscount { get; set; }

        public override object ExportSettings() {
            return new Settings<BestRatioSettings>(SettingsProvider.Settings);
        }

        /// <summary>
        /// Orders without an institution or distributor get only the base calculation (whose
        /// AfterCalculate still prices the lines and the total) and no ratios.
        /// </summary>
        public override TransferOrderDto Calculate(TransferOrderDto order) {
            try {
                base.Calculate(order);
                if (order.Institution == null || order.DistributorId == null) {
                    return order;
                }
                Log.Verbose("---- BestRatioCalculator: Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ", order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName);

                // DiscountNoleg is zeroed on every item of a qualifying order, even when no
                // FSMConfig matches below.
                foreach (TransferOrderItemDto item in order.Items) {
                    item.DiscountNoleg = 0;
                }

                // An int hash has at most 10 digits plus a sign, so PadLeft(12) always yields
                // exactly 12 characters and Substring never cuts anything; a hash of 12345 gives
                // "000000012345".
                if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty) {
                    order.OrderNumber = order.Id.GetHashCode().ToString(CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0,12);
                }
                // Matched by FSMConfig.Id against the template's FSM type. With no match, or with
                // CalculateBestRatio false, items keep their existing discounts and free pieces
                // and only AfterCalculate runs.
                if (SettingsProvider.Settings.FSMtypes != null && SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id)) {
                    FSMConfig ftype = SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id);

                    foreach (TransferOrderItemDto item in order.Items) {
                       CalculateRatio(item, order, ftype.CalculateBestRatio);
                    }
                }
                AfterCalculate(order);
                
            } catch (Exception e) {
                // Logged at verbose level only; the bare throw keeps the original stack trace for
                // the caller.
                Log.Verbose(e, e.Message);
                throw;

            }
            return order;
        }

        protected override void AfterCalculate(TransferOrderDto order) {
            base.AfterCalculate(order);
            foreach (TransferOrderItemDto item in order.Items) {
                // Discount is a percentage: UnitPrice 200 with Discount 15 gives Price 200 * 0.85
                // = 170. BruttoPrice ignores discount and free pieces, so 10 pieces at 200 give
                // 2000, and TotalPrice sums these undiscounted values.
                item.Price = item.UnitPrice * (1 - (item.Discount / 100));
                item.TotalPieces = item.Amount + item.FreePieces;
                item.BruttoPrice = item.UnitPrice * item.Amount;      //cista hodnota polozky
            }
            order.MaximalDiscount = 0;
            Log.Verbose("---- Setting maximal discount: 0");
            order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
        }



        /// <summary>
        /// Virtual gate that does nothing when the FSM type disables the calculation; otherwise it
        /// always asks for the best-offer search.
        /// </summary>
        public virtual void CalculateRatio(TransferOrderItemDto item, TransferOrderDto order, bool calculateBestRatio) {
            if (calculateBestRatio) {
                CalculateRatioIm(item, order, true);
            }

        }

        public void CalculateRatioIm(TransferOrderItemDto item, TransferOrderDto order, bool calculateBestRatio) {
            item.DistributorActionCode = "";
            if (!KeepDiscount)
            {
                item.Discount = 0;
            }

            // Stays 0 when the item has no special offers, so any template ratio below qualifies.
            decimal bestOffer = 0;
            // Captured before CalculateItem can replace UnitPrice with an offer price; a winning
            // template ratio restores it.
            var unitPrice = item.UnitPrice;

            if (!KeepFreePieces)
            {
                item.FreePieces = 0;  //устанавливаем подарки на ноль и находим new подарок в CalculateItem(...)
            }
            // May be null when the template lacks the product; then only the item's own offers can
            // apply and the ratio step is skipped.
            TransferOrderItemDto templateItem = order.Template.Items.FirstOrDefault(x => (x.ProductId == item.ProductId));

            if ((item.SpecialOffers != null && item.SpecialOffers.Count > 0) || (templateItem != null && templateItem.HasSpecialOffer)) {

                item.HasSpecialOffer = true; //так надо для отображения soflags!

                // If the item has no offers here, the condition above held through
                // templateItem.HasSpecialOffer, so templateItem is not null. Offers already on the
                // item are reused without a new search.
                if (item.SpecialOffers == null || item.SpecialOffers.Count == 0) {

                    SpecialOffersSearchFilterDto filter = new SpecialOffersSearchFilterDto() {
                        DistributorId = order.DistributorId,
                        ProductId = item.ProductId,
                        InstitutionId = order.Institution.Id,
                        Profiles = order.Institution.SpecialOffersItems,
                        Date = order.Date,
                    };
                    item.SpecialOffers = PostfilterSpecialOffers(GetSpecialOffers(filter, templateItem.SpecialOffers), order); //slevy poustame na sablone, protoze tam pribydou profilove slevy instituce (z hotove obj) 

                }
                bestOffer = CalculateItem(item, item.SpecialOffers, calculateBestRatio);
            }

            // Without template ratios, the special-offer result from CalculateItem is final.
            if (templateItem == null || !templateItem.HasRatios) {
                return;
            }

            if (item.PrefferedRatio == null) {
                //find best1 for pallet
                int? maximalFree = templateItem.AvailableRatios.Select(t => ((int?)(item.Amount / t.Paid) * t.Free)).Where(free => free >= bestOffer).Max();
                if (maximalFree.HasValue) {//free piece > bestOffer
                    item.SalesDiscountId = null;
                    item.DistributorActionCode = "";
                    item.FreePieces = maximalFree.Value;
                    item.UnitPrice = unitPrice;
                    item.Discount = 0; //если расчитали freepieces, slevu tez na nulu. (nenastavujeme prefferedRatio tk tohle ma byt permanent opatreni)
                }
            } else {
                // The preferred ratio must match a template ratio on both Paid and Free, and the
                // amount must reach one full set; otherwise the offer chosen in CalculateItem
                // stays.
                Ratio templateRatio = templateItem.AvailableRatios.FirstOrDefault(x => x.Paid == item.PrefferedRatio.Paid && x.Free == item.PrefferedRatio.Free);
                if (templateRatio != null && item.Amount >= templateRatio.Paid) {
                    // Amount 7 with a 3+1 ratio gives 2 complete sets and so 2 free pieces.
                    int freePieces = (int) (item.Amount / templateRatio.Paid)*templateRatio.Free.Value;
                    item.SalesDiscountId = null;
                    item.DistributorActionCode = "";
                    item.FreePieces = freePieces;
                    item.Discount = 0;
                    item.UnitPrice = unitPrice;
                }                                              
            }
        }

        //вычисляетс profilove slevy aplikovane na instituci
        protected virtual IList<SpecialOfferDetailDto> PostfilterSpecialOffers(IList<SpecialOfferDetailDto> specialOffers, TransferOrderDto order) {

            // Returns the list unchanged; being virtual, it is where a subclass can narrow the
            // offers fetched in CalculateRatioIm.
            return specialOffers;
        }


        //----------------- работа с Special and other offers -----------------------

        public decimal CalculateItem(TransferOrderItemDto item, IList<SpecialOfferDetailDto> specialOffers, bool calculateBestRatio = true) {
            // Two modes: with no preferred ratio and the search enabled it scans all offers for
            // the largest benefit; otherwise it reapplies the offer already chosen by id or by
            // preferred ratio.
            int totalPercentage = 100;

            decimal bestOffer = 0;
            var unitPrice = item.UnitPrice;

            //Percentage will be sum of buy-X-get-Y percentage plus Z percentage;  жадный алгоритм учитывающий только валютную цену и потому 
            //в итоге возможно отсутствие подарка или он будет не самым выгодным (особенно в случае ручного ввода коэфицента).
            if (item.PrefferedRatio == null && calculateBestRatio) {
                // Cleared first so an item that reaches no offer ends up with no offer id.
                item.SalesDiscountId = null;//hack for preview in dialog
                foreach (SpecialOfferDetailDto so in specialOffers) {
                    if (item.Amount < so.Paid) {
                        continue;
                    }

                    //substract part of free pallets/boxes
                    int free = (int)(item.Amount / Math.Max(so.Paid.Value, 1)) * so.Free.Value;

                    // Percentage is turned into piece equivalents: Amount 12 with a 5+1 offer at
                    // 10 % gives free 2 and 2 + 10/100 * 12 = 3.2.
                    decimal? percentage = so.Percentage;
                    decimal percentageOffer = percentage != null ? free + ((decimal)so.Percentage / totalPercentage * item.Amount) : free;

                    // Because of >=, a later offer wins a tie. UnitPrice is reset before each
                    // application, so a price from an earlier, weaker offer does not remain.
                    if (percentageOffer >= bestOffer) {
                        bestOffer = percentageOffer;
                        item.UnitPrice = unitPrice;
                        ApplyDiscountOnItem(item, so, free);
                    }
                }
            } else {
                // An offer id takes precedence; without one, the offer is looked up by the
                // preferred ratio's Paid and Free.
                SpecialOfferDetailDto offer = item.SalesDiscountId != null ? specialOffers.FirstOrDefault(x => x.Id == (Guid) item.SalesDiscountId) : (item.PrefferedRatio != null ? specialOffers.FirstOrDefault(x => x.Paid == item.PrefferedRatio.Paid && x.Free == item.PrefferedRatio.Free): null);
  
                // When no offer matches, the else branch drops the preferred ratio so the regular
                // ratio calculation applies again.
                if (offer != null) {

                    if ((item.Amount >= offer.Paid)) {
                        int free = (int) (item.Amount/Math.Max(offer.Paid.Value, 1))*(int) offer.Free;
                        ApplyDiscountOnItem(item, offer, free);
                    }
                    else {//иначе ставим чистый prefferedRatio без акционной составляющей
                        // Below one full set, the offer id is cleared but the preferred ratio is
                        // kept.
                        item.SalesDiscountId = null;
                    }
                }
                else {
                    //restore regular ratio
                    item.PrefferedRatio = null;
                }     
            }
            // Only the search mode raises this; the second mode always returns 0.
            return bestOffer;
        }


        public override IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list) {


            IList<SpecialOfferDetailDto> avaliableSpecialOffers = new List<SpecialOfferDetailDto>();
            foreach (SpecialOfferDetailDto spof in list) {
                // An offer with no institution or distributor applies to all of them; a set one
                // must equal the filter's.
                if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId != null)
                    continue;
                if (spof.DistributorId != filter.DistributorId && spof.DistributorId != null)
                    continue;
                if (spof.ProductId != filter.ProductId)
                    continue;
                // Without a filter date, ValidFrom is compared with today.
                if (spof.ValidFrom != null && spof.ValidFrom > (filter.Date ?? DateTime.Today))
                    continue;

                string profileValue = null;
                if (filter.Profiles != null) {
                    DFItemValueDto val = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
                    if (val != null)
                        profileValue = val.Value;
                }
                // Untargeted offers always pass. A targeted offer needs the institution profile
                // value for its TargetKeyType, matched case-insensitively: profile value "gold"
                // matches key "GOLD".
                if (spof.TargetKeyType == null || (profileValue != null && spof.TargetKeys.Contains(profileValue, StringComparer.CurrentCultureIgnoreCase)))
                    avaliableSpecialOffers.Add(spof);


            }
            return avaliableSpecialOffers;
        }


        /// <summary>
        /// Apply special offer to item, mainly set special offer id
        /// </summary>
        /// <param name="item">item which to apply special offer to</param>
        /// <param name="sd">special offer, which will be applied</param>
        public virtual void ApplyDiscountOnItem(TransferOrderItemDto item, SpecialOfferDetailDto sd, decimal? freePieces = null) {
            //set special Offer id
            item.SalesDiscountId = sd.Id;
            item.DistributorActionCode = sd.DistributorCode;
            item.FreePieces = freePieces.HasValue ? freePieces.Value : 0;
            // Free pieces default to 0 and discount to 0 when the offer has no percentage. A null
            // offer price keeps the current UnitPrice; a zero price is applied only when
            // AcceptZeroPrice is set.
            item.Discount = (sd.Percentage != null) ? sd.Percentage.Value : 0;

            //apply distributor price
            if (sd.Price != null && (sd.Price != 0 || AcceptZeroPrice))
                item.UnitPrice = sd.Price.Value;
        }


        protected bool IsPassingLevelsForProductGroup(TransferOrderDto order, Guid productGroupId, int? piecesLevelFrom, decimal? valueLevelFrom) {

            // Selects order items whose product belongs to the product group, counting only
            // memberships valid on the order date.
            var availableItems = order.Items.Where(x => ((ObjectWithIdEnumerationTable<ProductGroups, ProductGroupDto>)AbstractEnumerationTable<ProductGroups, ProductGroupDto>.ET)[productGroupId].Items.Where(prgIt => (prgIt.ValidFrom <= order.Date.Date && prgIt.ValidTo >= order.Date.Date)).Select(z => z.Product.Id).Contains(x.Product.Id));
            var availableItemsTotalPrice = availableItems.Sum(x => x.Amount * x.UnitPrice);
            var availableItemsPiecesTotal = availableItems.Sum(x => x.Amount);

            //check if level not reached
            if (piecesLevelFrom != null && piecesLevelFrom > availableItemsPiecesTotal) {
                return false;
            }

            // A null level is not checked. With a 10-piece level and group items of 4 and 5
            // pieces, 9 < 10 fails.
            if (valueLevelFrom != null && valueLevelFrom.Value > availableItemsTotalPrice) {
                return false;
            }

            return true;
        }
    }
}
