/*
 * Filters stock data by date, brands, distributors and active state; both id lists start empty,
 * not null, and Date starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.Dashboard
{
    public class StockDataFilterModel
    {
        public StockDataFilterModel()
        {
            BrandIds = new List<Guid>();
            DistributorIds = new List<Guid>();
        }
        public DateTime Date { get; set; }
        public IList<Guid> BrandIds { get; set; }
        public IList<Guid> DistributorIds { get; set; }
        public bool IsActive { get; set; }
    }
}
