/*
 * Adds three per-day order totals for one user to a day summary: discount, net price and free
 * pieces. It asks the order service for the user's orders dated on the summary day, with their
 * items loaded. It sums three item fields across every item of every order and appends one keyed
 * value per total to the summary result.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.TOrder.Service.Contract;

namespace Dalnetix.TOrder.Service
{
    public class BelsatraCZOrderDaySummaryAction : DaySummaryAction
    {
        /// <summary>
        /// Order service used for the search. It must be set before Process runs, because Process
        /// calls it without a check.
        /// </summary>
        public IManageOrderService ManageOrderService;

        /// <summary>
        /// Process action
        /// </summary>
        public override bool Process(ref DaySummaryContextDto data)
        {
            // Both date bounds equal the current day, so only this owner's orders from that day
            // match. LoadItems makes SearchOrder add the item join; without it the Items loops
            // below would have nothing to sum.
            var filter = new Contract.Dto.TransferOrderSearchFilterDto
            {
                DateFrom = data.CurrentDate,
                DateTo = data.CurrentDate,
                OwnerId = data.UserId,                
                LoadItems = true
            };

            var sorting = new SortingInfoDto("Date", SortDirection.Ascending);
            var paging = new PagingInfoDto
            {
                PageIndex = 0,
                PageSize = 0
            };

            var result = ManageOrderService.SearchOrder(filter, paging, sorting);

            decimal total = 0;
            decimal totalPromo = 0;
            decimal totalFreePcs = 0;
            // The sums run over every item of every returned order. An empty result leaves all
            // three totals at zero, and the three entries are still added.
            foreach (var item in result.CurrentData)
            {
                foreach (var orderItem in item.Items)
                {
                    total += orderItem.Price;
                    totalPromo += orderItem.BruttoPrice;
                    totalFreePcs += orderItem.FreePieces;
                }
            }


            // The discount is brutto minus net: an item with Price 80 and BruttoPrice 100 gives
            // 20. Sorder 29 places it before the net total (30) and the free pieces (31).
            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "BELSATRA_ORDER_TOTAL_DISCOUNT",
                    Name = Resource.Localize("msgOrderCustomTotalDiscount"),
                    NumericValue = totalPromo - total,
                    Sorder = 29
                }
            );

            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "BELSATRA_ORDER_TOTAL_NET",
                    Name = Resource.Localize("msgOrderCustomTotalNetPrice"),
                    NumericValue = total,
                    Sorder = 30
                }
            );

            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "BELSATRA_ORDER_TOTAL_FREEPCS",
                    Name = Resource.Localize("msgOrderCustomTotalFreePcs"),
                    NumericValue = totalFreePcs,
                    Sorder = 31
                }
            );

            return true;
        }
    }
}
