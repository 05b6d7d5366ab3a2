/*
 * Selects order state ids, a promo-only flag and a label key for a day summary; the constructor
 * starts IncludeOrderStateIds as an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class OrderCustomDaySummaryDto
    {

        public OrderCustomDaySummaryDto()
        {
            this.IncludeOrderStateIds = new List<Guid>();
        }
        public IList<Guid> IncludeOrderStateIds { get; set; }
        public bool IncludePromoProductsOnly { get; set; }
        public String LabelKey { get; set; }
    }
}
