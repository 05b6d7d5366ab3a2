/*
 * Computes discounts and free pieces for a transfer order's items, changing them in place.
 * Calculate zeroes each item's stored discounts. For the free-pieces template type it prices the
 * items as they stand; otherwise it takes the best-ratio path, which for each item first scores
 * the special offers that apply and then lets a template buy-X-get-Y ratio override them. The base
 * calculation runs next. AfterCalculate then requires initialisation, may save the calculated
 * discount and applies global level discounts when the template allows discount editing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welvolor.Notification;
using PRIVONOR.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common.Validators;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class ElmerenSKCalculator : BaseCalculator
    {
        static readonly ILogger Log = Serilog.Log.ForContext<ElmerenSKCalculator>();

        /// <summary>
        /// Discount-by-brutto levels used by AfterCalculate for the global discount, and exported
        /// together with the best-ratio settings.
        /// </summary>
        public ISettingsProvider<IEnumerable<DiscountByBruttoLevel>> GlobalLevelsSettingsProvider { get; set; }

        /// <summary>
        /// Per FSM type, decides whether best ratios are calculated and whether the calculated
        /// discount is saved.
        /// </summary>
        public virtual ISettingsProvider<BestRatioSettings> SettingsProvider { get; set; }

        /// <summary>
        /// When true, an offer price of zero still replaces the item's unit price.
        /// </summary>
        public virtual bool AcceptZeroPrice { get; set; }

        //keep FreePieces from XML or Excel file import or PrefferedRatio FreePieces calculation
        protected bool KeepFreePieces { get; set; }

        public override object ExportSettings()
        {
            return new { levels = GlobalLevelsSettingsProvider.Settings, bestRatio = SettingsProvider.Settings };
        }

        #region --Calculate--

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            try
            {
                foreach (var item in order.Items)
                {
                    item.DiscountNoleg = 0;
                    item.StoredDiscount = 0;
                }
                // Free-pieces templates skip offer and ratio selection and only price the discount
                // and free pieces already on each item. Example: UnitPrice 10, Discount 20, Amount
                // 5 gives Price 40 and BruttoPrice 50, adding 10 to TotalDiscount.
                if (order.Template.FSMTypeKey == "TO_FSMTYPE_FREEPCS")
                {
                    foreach (var item in order.Items)
                    {
                        item.Price = item.UnitPrice * (1 - item.Discount / 100) * item.Amount;
                        item.TotalPieces = item.Amount + item.FreePieces;
                        item.BruttoPrice = item.UnitPrice * item.Amount;
                    }

                    order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
                    order.TotalDiscount = order.Items.Sum(x => x.BruttoPrice - x.Price);
                }
                else
                {
                    order = FormerBestRatioCalculate(order);
                }

                // Exceptions are logged at verbose level and rethrown, so AfterCalculate runs only
                // after a successful calculation.
                order = base.Calculate(order);
            }
            catch (Exception ex)
            {
                Log.Verbose(ex, ex.Message);
                throw;
            }

            AfterCalculate(order);
            return order;
        }


        private TransferOrderDto FormerBestRatioCalculate(TransferOrderDto order)
        {
            try
            {
                // Offers cannot be filtered without an institution and a distributor, so the order
                // is returned untouched.
                if (order.Institution == null || order.DistributorId == null)
                    return order;

                Log.Verbose(string.Format(
                    "---- Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                    order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName));
                foreach (var item in order.Items)
                    item.DiscountNoleg = 0;

                if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != Guid.Empty)
                {
                    // Built from the Id's hash code, left-padded with zeros to 12 characters; for
                    // example, hash 12345 gives 000000012345. A negative hash keeps its minus sign
                    // inside the padded string.
                    order.OrderNumber = (order.Id.GetHashCode().ToString(CultureInfo.InvariantCulture)).PadLeft(12, '0').Substring(0, 12);
                }

                // Ratios are calculated only when the template's FSM type is listed in the
                // settings with CalculateBestRatio set.
                if (SettingsProvider.Settings.FSMtypes != null && SettingsProvider.Settings.FSMtypes.Any(x => x.Id==order.Template.FSMType.Id) && SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).CalculateBestRatio)
                {
                    foreach (var item in order.Items)
                    {
                        CalculateRatio(item, order);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Verbose(exc, exc.Message);
                throw;
            }

            return order;
        }

        private void CalculateRatio(TransferOrderItemDto item, TransferOrderDto order)
        {
            // Clears the previous choice so each run starts from the plain item; the unit price is
            // kept because an applied offer may overwrite it.
            item.DistributorActionCode = "";
            item.Discount = 0;
            decimal bestOffer = 0;
            var unitPrice = item.UnitPrice;
            if (!KeepFreePieces)
            {
                item.FreePieces = 0;
            }


            var itemFromTemplate = order.Template.Items.FirstOrDefault(x => x.ProductId == item.ProductId);

            if ((item.SpecialOffers != null && item.SpecialOffers.Count > 0) || ( itemFromTemplate!=null && itemFromTemplate.HasSpecialOffer))
            {

                //Pre-radkove akcni prodejni ceny
                item.HasSpecialOffer = true;

                if (item.SpecialOffers == null || item.SpecialOffers.Count == 0)
                {
                    var specialOfferFilter = new SpecialOffersSearchFilterDto()
                    {
                        DistributorId = order.DistributorId,
                        ProductId = item.ProductId,
                        InstitutionId = order.Institution.Id,
                        Profiles = order.Institution.SpecialOffersItems,
                        Date = order.Date
                    };
                    // Only the template item's offers are searched. itemFromTemplate is non-null
                    // here because the item's own list is empty, so the template branch of the
                    // condition above held.
                    item.SpecialOffers = GetSpecialOffers(specialOfferFilter, itemFromTemplate.SpecialOffers);
                }

                bestOffer = CalculateItem(item, item.SpecialOffers);
            }


            // Without template ratios, any applied special offer stays on the item.
            if (itemFromTemplate == null || !itemFromTemplate.HasRatios)
            {
                return;
            }

            // Checked after CalculateItem, which clears PrefferedRatio when no offer matched it,
            // so such an item falls back to the ratio search below with bestOffer 0.
            if (item.PrefferedRatio == null)
            {
                // Takes the largest free-piece count among the ratios that is at least the best
                // offer's score. Example: Amount 25 with ratios 10+1 and 5+1 gives 2 and 5, so 5
                // is taken when bestOffer is at most 5, and an equal score prefers the ratio. Null
                // counts drop out, and an empty selection gives null.
                var freePieces = itemFromTemplate.AvailableRatios.Select(t => (int?)(item.Amount / t.Paid) * t.Free).Where(free => free >= bestOffer).Max();

                if (!freePieces.HasValue) return;
                // A chosen ratio replaces any applied offer and restores the original unit price.
                item.SalesDiscountId = null;
                item.DistributorActionCode = "";
                item.FreePieces = freePieces.Value;
                item.Discount = 0;
                item.UnitPrice = unitPrice;
            }
            else
            {
                var ratio = itemFromTemplate.AvailableRatios.FirstOrDefault(x => x.Paid == item.PrefferedRatio.Paid && x.Free == item.PrefferedRatio.Free);
                if (ratio == null)
                    return;

                //Is amount greater than ratio's paid pieces?
                if (!(item.Amount >= ratio.Paid)) //No
                    return;


                // Each whole multiple of Paid earns Free pieces: Amount 7 with ratio 3+1 gives 2
                // free pieces.
                var freePieces = (int)(item.Amount / ratio.Paid.Value) * ratio.Free.Value;
                item.SalesDiscountId = null;
                item.DistributorActionCode = "";
                item.FreePieces = freePieces;
                item.Discount = 0;
                item.UnitPrice = unitPrice;
            }
        }

        private decimal CalculateItem(TransferOrderItemDto item, IList<SpecialOfferDetailDto> specialOffers)
        {
            const int hundred = 100;
            var best = 0.0M;
            var unitPrice = item.UnitPrice;

            // Without a preferred ratio every offer is scored; with one, a single offer is
            // selected and the returned score stays 0.
            if (item.PrefferedRatio == null)
            {
                item.SalesDiscountId = null;
                foreach (var sd in specialOffers)
                {
                    if (item.Amount < sd.Paid) continue;
                    // A Paid below 1 is treated as 1, so the division never divides by zero.
                    var freePieces = (int)(item.Amount / Math.Max((int)sd.Paid, 1)) * (int)sd.Free;

                    // The score is the free pieces plus the percentage share of the amount.
                    // Example: for Amount 12, offer 5+1 scores 2 and offer 10+0 with 10 percent
                    // scores 1.2, so the first wins.
                    var tmpDiscount = sd.Percentage == null ? freePieces : freePieces + ((sd.Percentage / hundred) * item.Amount).Value;

                    // Ties go to the later offer, and a score of 0 still applies because best
                    // starts at 0.
                    if (tmpDiscount < best) continue;

                    best = tmpDiscount;
                    // Restores the original price so that a price set by an earlier offer does not
                    // carry into this one.
                    item.UnitPrice = unitPrice;
                    ApplyDiscountOnItem(item, sd, freePieces);
                }
            }
            else
            {
                // A stored SalesDiscountId takes precedence over matching by the preferred ratio's
                // paid and free counts.
                var sd = item.SalesDiscountId == null
                ? specialOffers.FirstOrDefault(x => x.Paid == item.PrefferedRatio.Paid && x.Free == item.PrefferedRatio.Free) //vybrany leg. ratio
                : specialOffers.FirstOrDefault(x => x.Id == item.SalesDiscountId); //ulozeny spec. discount

                if (sd != null)
                {
                    if (item.Amount >= sd.Paid)
                    {
                        var freePieces = (int)(item.Amount / Math.Max((int)sd.Paid, 1)) * (int)sd.Free;
                        ApplyDiscountOnItem(item, sd, freePieces);
                    }
                    else
                    {
                        // With too few pieces for the offer, the stored offer link is dropped but
                        // the preferred ratio remains.
                        item.SalesDiscountId = null;
                    }
                }
                else
                {
                    item.PrefferedRatio = null;
                }
            }

            return best;
        }

        private void ApplyDiscountOnItem(TransferOrderItemDto item, SpecialOfferDetailDto sd, decimal? freePieces)
        {
            // Records the winning offer, its distributor code, its free pieces and its percentage;
            // missing values become 0.
            item.SalesDiscountId = sd.Id;
            item.DistributorActionCode = sd.DistributorCode;
            item.FreePieces = freePieces ?? 0;
            item.Discount = sd.Percentage ?? 0;
            if (sd.Price != null && (sd.Price != 0 || AcceptZeroPrice))
                item.UnitPrice = (decimal)sd.Price;
        }
        #endregion--Cal

        /// <summary>
        /// An offer whose institution or distributor is null matches any. The product must match,
        /// and ValidFrom must not be later than the filter date, or today when no date is given.
        /// </summary>
        public override IList<SpecialOfferDetailDto> GetSpecialOffers(SpecialOffersSearchFilterDto filter, IList<SpecialOfferDetailDto> list)
        {
            IList<SpecialOfferDetailDto> result = new List<SpecialOfferDetailDto>();
            foreach (var spof in list)
            {
                if (spof.InstitutionId != filter.InstitutionId && spof.InstitutionId != null)
                    continue;

                if (spof.DistributorId != filter.DistributorId && spof.DistributorId != null)
                    continue;
                if (spof.ProductId == filter.ProductId)
                {
                    if (spof.ValidFrom > (filter.Date ?? DateTime.Today))
                        continue;
                    string val = null;
                    if (filter.Profiles != null)
                    {
                        var item = filter.Profiles.FirstOrDefault(x => x.ItemId == spof.TargetKeyType);
                        if (item != null)
                        {
                            val = item.Value;
                        }
                    }
                    // An offer with a TargetKeyType needs a profile entry whose ItemId equals it
                    // and whose Value appears in TargetKeys, compared case-insensitively. Offers
                    // without one apply to everyone.
                    if (spof.TargetKeyType == null || (val != null && spof.TargetKeys.Contains(val, StringComparer.CurrentCultureIgnoreCase)))
                    {
                        result.Add(spof);
                    }
                }
            }
            return result;
        }

        protected override void AfterCalculate(TransferOrderDto order)
        {
            base.AfterCalculate(order);

            // This check comes after the base call, so the base post-processing has already run
            // when the exception is thrown.
            if (!m_init)
                throw new NotInitializedException();

            // SpecialCalculation runs only for FSM types configured with SaveCalculatedDiscount.
            if (SettingsProvider.Settings.FSMtypes != null && SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) && SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).SaveCalculatedDiscount)
                SpecialCalculation(order, null);
            
            if(order.Template != null && order.Template.FSMType.UiSettings.AllowDiscountEdit)
            {
                GlobalDiscountCalculationHelper.CalculateGlobalDiscount(order, GlobalLevelsSettingsProvider.Settings.ToList());
            }
        }
    }
}
