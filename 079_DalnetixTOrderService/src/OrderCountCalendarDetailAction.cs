/*
 * Produces a per-day order count for a calendar view. When the request's rules include the
 * ORDER_COUNT key, it searches the user's orders in the requested date range. It then adds one
 * calendar day entry per distinct order date, each holding a single localized count value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;

namespace Dalnetix.TOrder.Service
{
    public class OrderCountCalendarDetailAction : CalendarDetailAction
    {
        /// <summary>
        /// Must be set before Process, which calls SearchOrder on it.
        /// </summary>
        public Contract.IManageOrderService ManageOrderService { get; set; }

        public OrderCountCalendarDetailAction()
        {
            // The key that Process looks for among the request rules.
            DataTypeKey = "ORDER_COUNT";
        }

        /// <summary>
        /// Describes this data type with its key, localized name and description, and Sorder 2.
        /// </summary>
        public override OrderedKeyNameWithMetaDto LocalizedDataType()
        {
            return new OrderedKeyNameWithMetaDto
            {
                Key = "ORDER_COUNT",
                Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOrderCount),
                Sorder = 2,
                Description = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOrderCountDescription)
            };
        }

        public override bool Process(ref CalendarDetailContextDto data)
        {
            // When no rule has this key, the action does not apply: false is returned and nothing
            // is added.
            if (data.Rules.All(x => x.Key != DataTypeKey))
            {
                return false;
            }

            var filter = new Contract.Dto.TransferOrderSearchFilterDto
            {
                DateFrom = data.DateFrom,
                DateTo = data.DateTo,
                OwnerId = data.UserId
            };
            // Page 0 with int.MaxValue as the page size, so one page covers the whole range.
            var paging = new PagingInfoDto(0, int.MaxValue);
            var sorting = new SortingInfoDto("Date", SortDirection.Ascending);
            var result = ManageOrderService.SearchOrder(filter, paging, sorting);

            // One entry per distinct Date value, and each date's count scans the full result
            // again. Orders dated the 1st, the 1st and the 3rd give two entries: 1st with 2 and
            // 3rd with 1.
            foreach (var date in result.CurrentData.Select(e => e.Date).Distinct().ToList())
            {
                var count = result.CurrentData.Count(x => x.Date == date);
                var keyType = new KeyTypedValueDto
                {
                    Key = "ORDER_COUNT",
                    Name = Resource.Localize(() => Dalnetix.Resources.SR.Messages.msgOrderCount),
                    NumericValue = count
                };
                var dos = new CalendarDayDetailDto
                {
                    Details = new List<KeyTypedValueDto> { keyType },
                    Date = date
                };

                data.Result.Add(dos);
            }

            return true;
        }
    }
}
