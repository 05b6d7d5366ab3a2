/*
 * Adds one configurable order total to a day summary. Settings supply the order states to include,
 * whether only promoted products count, and the label key. Process searches the user's orders of
 * the summary day with items and products loaded and sums the item prices accordingly.
 */
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;

namespace Dalnetix.TOrder.Service
{
    public class OrderCustomDaySummaryAction : DaySummaryAction
    {
        /// <summary>
        /// Read on every Process call for IncludeOrderStateIds, IncludePromoProductsOnly and
        /// LabelKey.
        /// </summary>
        public ISettingsProvider<OrderCustomDaySummaryDto> SummarySettings;

        public IManageOrderService ManageOrderService;

        /// <summary>
        /// Process action
        /// </summary>
        public override bool Process(ref DaySummaryContextDto data)
        {
            // LoadPromoted makes the search join each item's product, which the Promoted check
            // below reads.
            var filter = new Contract.Dto.TransferOrderSearchFilterDto
            {
                DateFrom = data.CurrentDate,
                DateTo = data.CurrentDate,
                OwnerId = data.UserId,
                LoadItems = true,
                LoadPromoted = true,
                States = SummarySettings.Settings.IncludeOrderStateIds.ToList()
            };

            var sorting = new SortingInfoDto("Date", SortDirection.Ascending);
            var paging = new PagingInfoDto
            {
                PageIndex = 0,
                PageSize = 0
            };

            var result = ManageOrderService.SearchOrder(filter, paging, sorting);

            decimal total = 0;
            foreach (var item in result.CurrentData)
            {
                foreach (var orderItem in item.Items)
                {
                    // With promo-only on, an order with items priced 10 (promoted) and 5 (not
                    // promoted) adds 10; with it off, the same order adds 15.
                    if (SummarySettings.Settings.IncludePromoProductsOnly)
                    {
                        if (orderItem.Product.Promoted)
                        {
                            total += orderItem.Price;
                        }
                    }
                    else
                    {
                        total += orderItem.Price;
                    }
                }
            }


            // The caption is localized from the settings' LabelKey; Sorder 30.
            data.Result.Add(
                new KeyTypedValueDto
                {
                    Key = "ORDER_CUSTOM_TOTAL",
                    Name = Resource.Localize(SummarySettings.Settings.LabelKey),
                    NumericValue = total,
                    Sorder = 30
                }
            );
            return true;
        }

        /// <summary>
        /// Reads a string property by name through reflection. It returns an empty string when src
        /// is null, the property does not exist or its value is null. A property that is not a
        /// string makes the cast throw.
        /// </summary>
        public string GetStringPropertyValue(object src, string propName)
        {
            if (src == null) return string.Empty;
            var prop = src.GetType().GetProperty(propName);
            if (prop == null) return string.Empty;
            return (string)prop.GetValue(src, null) ?? string.Empty;
        }
    }
}
