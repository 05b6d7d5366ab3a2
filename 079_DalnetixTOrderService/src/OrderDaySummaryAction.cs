/*
 * Adds the user's order count and order total for the summary day. Orders owned by the user and
 * dated on that day are searched, optionally limited to the configured states. The orders are then
 * counted and their TotalPrice values summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service
{
    public class OrderDaySummaryAction : DaySummaryAction
    {
        /// <summary>
        /// States to filter by. When null, this action sets no state list on the filter.
        /// </summary>
        public IList<Guid> IncludedStates { get; set; }

        public IManageOrderService ManageOrderService { get; set; }
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Process action
        /// </summary>
        public override bool Process(ref DaySummaryContextDto data)
        {
            var filter = new Contract.Dto.TransferOrderSearchFilterDto
            {
                DateFrom = data.CurrentDate,
                DateTo = data.CurrentDate,
                OwnerId = data.UserId,
            };
            if (IncludedStates != null)
            {
                filter.States = IncludedStates.ToList();
            }

            var sorting = new SortingInfoDto("Date", SortDirection.Ascending);
            var paging = new PagingInfoDto
            {
                PageIndex = 0,
                PageSize = 0
            };

            var result = ManageOrderService.SearchOrder(filter, paging, sorting);

            var count = 0;
            decimal total = 0;
            // An empty result still adds both entries, with 0 as count and 0 as total.
            foreach (var item in result.CurrentData)
            {
                total += item.TotalPrice;
                count++;
            }

            // Sorder 20 and 21 keep the count before the total.
            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "ORDER_COUNT",
                    Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOrderCount),
                    NumericValue = count,
                    Sorder = 20
                }
            );

            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "ORDER_TOTAL",
                    Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOrderTotal),
                    NumericValue = total,
                    Sorder = 21
                }
            );

            return true;
        }
    }
}
