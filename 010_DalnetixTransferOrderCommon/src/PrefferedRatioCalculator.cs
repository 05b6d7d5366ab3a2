/*
 * Applies each item's chosen special offer, then recomputes prices, pieces and discounts for every
 * item and the order totals. Calculate returns orders lacking an institution, distributor or
 * template unchanged and fills in a missing order number. Only when the template's FSM type has
 * best-ratio calculation enabled does it reset items and call CalculateRatio for those with a
 * sales discount. AfterCalculate runs in either case and derives all money values from unit price,
 * amount, percentage discounts, free pieces and cash discount.
 */
using System;

using System.Linq;

using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.ModuleSettings;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class PrefferedRatioCalculator : BestRatioCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PrefferedRatioCalculator>();

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            
            try
            {
                if(order.Institution == null || order.DistributorId ==null || order.Template==null) return order;
        
                Log.Verbose("---- PrefferedRatioCalculator: Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                    order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName);
                
                if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != System.Guid.Empty)
                {
                    // Zero-padded hash code of the id, e.g. hash 987 becomes 000000000987.
                    order.OrderNumber = order.Id.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0, 12);
                }

                if (SettingsProvider.Settings.FSMtypes != null &&
                    SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) &&
                    SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).CalculateBestRatio)
                {

                    foreach (TransferOrderItemDto item in order.Items)
                    {
                        item.Discount = 0;

                        // Free pieces survive the reset when KeepFreePieces is set; CalculateRatio
                        // may still overwrite them if the chosen offer grants free pieces.
                        if (!this.KeepFreePieces)
                        {
                            item.FreePieces = 0;
                        }

                        item.DistributorActionCode = string.Empty;

                        if (item.SalesDiscountId.HasValue)
                        {
                            CalculateRatio(item, order);
                        }
                    }
                }
                
                // Totals are recalculated even when no item was reset.
                AfterCalculate(order);
            }
            catch (Exception ex)
            {
                Log.Verbose(ex, ex.Message);
                throw;
            }

            return order;
        }

        public void CalculateRatio(TransferOrderItemDto item, TransferOrderDto order)
        {

            TransferOrderItemDto templateItem = order.Template.Items.FirstOrDefault(x => x.ProductId == item.ProductId);

            if ((item.SpecialOffers != null && item.SpecialOffers.Count > 0) ||
                (templateItem != null && templateItem.HasSpecialOffer))
            {
                item.HasSpecialOffer = true;
                // Reached with no item offers only when the template item exists and has offers,
                // so templateItem is not null here.
                if (item.SpecialOffers == null || item.SpecialOffers.Count == 0)
                {

                    SpecialOffersSearchFilterDto filter = new SpecialOffersSearchFilterDto()
                    {
                        DistributorId = order.DistributorId,
                        ProductId = item.ProductId,
                        InstitutionId = order.Institution.Id,
                        Profiles = order.Institution.SpecialOffersItems,
                        Date = order.Date
                    };

                    item.SpecialOffers = this.GetSpecialOffers(filter, templateItem.SpecialOffers);
                }
            }

            SpecialOfferDetailDto chosenOffer = item.SpecialOffers
                ?.FirstOrDefault(x => x.Id == item.SalesDiscountId.Value);

            
            if (chosenOffer != null)
            {

                if (item.Amount >= chosenOffer.Paid)// veskry nakup musi byt nad alebo rovny podmienkam
                { 

                    if (chosenOffer.Free > 0)
                    {
                        // E.g. amount 10 with Paid 4 and Free 1 gives 2 free pieces; the remainder
                        // of 2 earns nothing.
                        int amount = (int)(item.Amount / chosenOffer.Paid);
                        item.FreePieces = (amount * chosenOffer.Free).Value;
                    }

                    if (chosenOffer.Percentage.HasValue)
                        item.Discount = chosenOffer.Percentage.Value;

                    item.DistributorActionCode = chosenOffer.DistributorCode;
                }
            }
           



        }

         
        protected override void AfterCalculate(TransferOrderDto order)
        {
            // The base pass runs first, so the per-item values written below are the ones that
            // remain.
            base.AfterCalculate(order);
            
            foreach (TransferOrderItemDto item in order.Items)
            {
                // Both discounts are percentages added together, e.g. unit price 100, amount 10,
                // discount 5 and no-leg discount 2 give price 930, brutto 1000 and total discount
                // 70.
                item.Price = item.UnitPrice*(1 - (item.Discount/100 + item.DiscountNoleg/100))*item.Amount;
                item.TotalPieces = item.Amount + item.FreePieces;
                item.BruttoPrice = item.UnitPrice*item.Amount;
                item.TotalDiscount = item.UnitPrice*(item.Discount/100 + item.DiscountNoleg/100)*item.Amount;
                // Counts free pieces at full unit price on top of the percentage discounts and the
                // cash discount; with one free piece the example above stores 100 + 70 = 170 plus
                // the cash discount.
                item.StoredDiscount = item.UnitPrice*(item.FreePieces + item.Amount*(item.Discount/100 + item.DiscountNoleg/100)) + item.CashDiscount;
            }

            // The order total is the sum of brutto prices, taken before any discount.
            order.TotalPrice = order.Items.Sum(x => x.BruttoPrice);
            order.TotalDiscount = order.Items.Sum(x => x.StoredDiscount.Value);
        }

    }
}
