/*
 * Models stock data as a tree: a snapshot holds product items, each item holds distributor stocks,
 * and each distributor stock holds batches. The constructors of the snapshot and of each item
 * create empty lists, so those two levels start iterable. Batches has no initializer and stays
 * null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    public class StockDataDto
    {
        public StockDataDto()
        {
            Items = new List<StockDataItemDto>();
        }

        public DateTime StockDate { get; set; }
        public DateTime StockUpdatedDate { get; set; }
        public IList<StockDataItemDto> Items { get; set; }
    }

    public class StockDataItemDto
    {
        public StockDataItemDto()
        {
            DistributorStocks = new List<DistributorStockDto>();
        }

        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        public IList<DistributorStockDto> DistributorStocks { get; set; }
    }

    public class DistributorStockDto
    {
        public Guid DistributorId { get; set; }
        public string DistributorName { get; set; }
        public int StockAmount { get; set; }
        /// <summary>
        /// Nullable, so a distributor stock may have no change date.
        /// </summary>
        public DateTime? ChangeDate { get; set; }
        /// <summary>
        /// Starts null, unlike Items and DistributorStocks.
        /// </summary>
        public IList<StockBatchDto> Batches { get; set; }
    }

    public class StockBatchDto
    {
        public string Batch { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public int Stock { get; set; }
    }
}
