/*
 * Computes special-offer results for one order item, then lets the order template's free-piece
 * ratios override them. CalculateRatio builds a search filter from the order and loads offers
 * through GetSpecialOffers. It narrows them with PostfilterSpecialOffers and applies them with
 * CalculateItem, whose returned value becomes the bar a template ratio must reach. When the item
 * has a preferred ratio, only a matching template ratio is applied; otherwise the template ratio
 * giving the most free pieces is chosen.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;

namespace Dalnetix.TransferOrder.Common
{
    public class BrisanoCZCalculator : BestRatioWithNoLegCalculator
    { 
        private static readonly ILogger Log = Serilog.Log.ForContext<BrisanoCZCalculator>();

        /// <summary>
        /// Keeps non-cumulative offers unconditionally, and cumulative offers only when the order
        /// passes their product group's piece and value levels. Returns a new list in the input
        /// order and leaves the input untouched.
        /// </summary>
        protected override IList<SpecialOfferDetailDto> PostfilterSpecialOffers(IList<SpecialOfferDetailDto> specialOffers, TransferOrderDto order)
        {
            IList<SpecialOfferDetailDto> targetSpecialOffers = new List<SpecialOfferDetailDto>();
            foreach(SpecialOfferDetailDto specialOffer in specialOffers)
            {
                if(specialOffer.IsCumulative)
                {
                    if (IsPassingLevelsForProductGroup(order, specialOffer.ProductGroupId, specialOffer.PiecesLevelFrom,specialOffer.ValueLevelFrom))
                    {
                        targetSpecialOffers.Add(specialOffer);
                    }
                }
                else
                {
                   targetSpecialOffers.Add(specialOffer);
                }
            }
            

            return targetSpecialOffers;
        }

        public override void CalculateRatio(TransferOrderItemDto item, TransferOrderDto order, bool calculateBestRatio)
        {
            // Without best-ratio calculation the item is left exactly as it came, with no resets.
            if (!calculateBestRatio)
            {
                
                return;
            }

            item.DistributorActionCode = "";
            if (!this.KeepDiscount)
            {
                item.Discount = 0;
            }
            var bestOffer = new decimal();
            // Captured before CalculateItem runs, so that an applied template ratio can put the
            // original unit price back.
            var unitPrice = item.UnitPrice;
            
            if (!this.KeepFreePieces)
            {
                item.FreePieces = 0;
            }

            // First template line for the same product; null means no template offers and no ratio
            // override.
            TransferOrderItemDto templateItem = order.Template.Items.FirstOrDefault(x => x.ProductId == item.ProductId);


            SpecialOffersSearchFilterDto filter = new SpecialOffersSearchFilterDto()
            {
                DistributorId = order.DistributorId,
                ProductId = item.ProductId,
                InstitutionId = order.Institution.Id,
                Profiles = order.Institution.SpecialOffersItems,
                Date = order.Date
            };

            item.SpecialOffers = this.PostfilterSpecialOffers(this.GetSpecialOffers(filter, templateItem != null ? templateItem.SpecialOffers : new List<SpecialOfferDetailDto>()), order);

            bestOffer = this.CalculateItem(item, item.SpecialOffers, calculateBestRatio);
                
            
            

            if (templateItem == null || !templateItem.HasRatios) return;

            if (item.PrefferedRatio == null)
            {
                // Each ratio earns Free for every whole multiple of Paid, e.g. amount 25 with
                // ratio 10+1 gives 2 free pieces. Ratios below the offer result are dropped, and
                // Max of an empty set is null, which leaves the offer result in place.
                int? max = templateItem.AvailableRatios.Select(t => (int?)(item.Amount / t.Paid) * t.Free).Where(free => free >= bestOffer).Max();
                if (max != null)
                {
                    item.SalesDiscountId = null;
                    item.DistributorActionCode = "";
                    item.FreePieces = max.Value;
                    item.Discount = 0;
                    item.UnitPrice = unitPrice;
                
                }
            }
            else
            {
                  // Only a template ratio with the same Paid and Free as the preferred one counts;
                  // otherwise the offer result stays.
                  Ratio ratio = templateItem.AvailableRatios.FirstOrDefault(x => x.Paid == item.PrefferedRatio.Paid && x.Free == item.PrefferedRatio.Free);


                  if (ratio == null) return;

                  // Below the paid quantity the preferred ratio gives nothing and the offer result
                  // is kept.
                  if (item.Amount >= ratio.Paid)
                  {
                      int quantity = (int)(item.Amount / ratio.Paid);
                      int freeItems = quantity * (int)ratio.Free;

                      item.SalesDiscountId = null;
                      item.DistributorActionCode = "";
                      item.FreePieces = freeItems;
                      item.Discount = 0;
                      item.UnitPrice = unitPrice;
                  }
              
            }
            
            
        }


    }
}
