/*
 * For each order item that already names a sales discount, applies the special offer with that id,
 * then hands the order to the base calculation. Calculate skips orders lacking an institution,
 * distributor or template and fills in a missing order number. It resets and recomputes items only
 * when the template's FSM type is configured for best-ratio calculation. CalculateRatio loads the
 * item's offers from the template when the item has none, then sets free pieces, discount and
 * action code from the chosen offer.
 */
using System;

using System.Linq;

using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.ModuleSettings;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class PhoenixCZCalculator : BaseCalculator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<PrefferedRatioCalculator>();

        public virtual ISettingsProvider<BestRatioSettings> SettingsProvider { get; set; }
        
        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            
            try
            {
                // Orders without an institution, distributor or template come back unchanged and
                // skip the base calculation too.
                if(order.Institution == null || order.DistributorId ==null || order.Template==null) return order;
        
                Log.Verbose("---- PrefferedRatioCalculator: Going to calculate discounts on TO {0} on institution {1} on date {2} on distributor {3} ",
                    order.Id, order.Institution.Name, order.Date.ToString(), order.DistributorName);
                
                if (string.IsNullOrEmpty(order.OrderNumber) && order.Id != System.Guid.Empty)
                {
                    // Derived from the id's hash code, padded with zeros to twelve characters,
                    // e.g. hash 12345 gives 000000012345.
                    order.OrderNumber = order.Id.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(12, '0').Substring(0, 12);
                }

                // The Any check guards the First call; an unlisted FSM type leaves the items
                // untouched, but base.Calculate still runs.
                if (SettingsProvider.Settings.FSMtypes != null &&
                    SettingsProvider.Settings.FSMtypes.Any(x => x.Id == order.Template.FSMType.Id) &&
                    SettingsProvider.Settings.FSMtypes.First(x => x.Id == order.Template.FSMType.Id).CalculateBestRatio)
                {

                    foreach (TransferOrderItemDto item in order.Items)
                    {
                        item.Discount = 0;
                        item.FreePieces = 0;
                        item.DistributorActionCode = string.Empty;

                        // Items without a sales discount stay reset to zero discount and zero free
                        // pieces.
                        if (item.SalesDiscountId.HasValue)
                        {
                            CalculateRatio(item, order);
                        }
                    }
                }
                
                base.Calculate(order);
            }
            catch (Exception ex)
            {
                Log.Verbose(ex, ex.Message);
                // Rethrows with the original stack after logging.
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
                // Reaching here with no item offers means the template item exists and has offers,
                // so templateItem is not null.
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

            // A null offer list or no id match leaves the reset values in place; SalesDiscountId
            // must have a value, which Calculate ensures before calling.
            SpecialOfferDetailDto chosenOffer = item.SpecialOffers
                ?.FirstOrDefault(x => x.Id == item.SalesDiscountId.Value);

            
            if (chosenOffer != null)
            {

                if (item.Amount >= chosenOffer.Paid)// veskry nakup musi byt nad alebo rovny podmienkam
                { 

                    if (chosenOffer.Free > 0)
                    {
                        // Whole multiples of Paid earn Free each, e.g. amount 7 with Paid 3 and
                        // Free 1 gives 2 free pieces.
                        int amount = (int)(item.Amount / chosenOffer.Paid);
                        item.FreePieces = (amount * chosenOffer.Free).Value;
                    }

                    if (chosenOffer.Percentage.HasValue)
                        item.Discount = chosenOffer.Percentage.Value;

                    // The action code is set whenever the paid threshold is met, even when the
                    // offer has neither free pieces nor a percentage.
                    item.DistributorActionCode = chosenOffer.DistributorCode;
                }
            }
           



        }


    }

}
