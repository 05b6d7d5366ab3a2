/*
 * Merges flat stock rows into one record per product and distributor pair. Each group's
 * batch-bearing rows become a nested, expiry-ordered batch list.
 */
using Dalnetix.TOrder.Service.Contract.Dto;

using System.Collections.Generic;

using System.Linq;

namespace Dalnetix.TOrder.Service.Dto.Helper
{
    public static class StockInfoExt
    {
        /// <summary>
        /// A row counts as batch stock if it has a non-empty batch text or any expiry date.
        /// </summary>
        public static bool HasBatchInfo(this StockInfoDto obj)
        {
            return !string.IsNullOrEmpty(obj.Batch) || obj.ExpiryDate.HasValue;
        }

        public static List<StockInfoDto> AggregateBatches(this IEnumerable<StockInfoDto> stocks)
        {
            // Null input returns null, and an empty sequence returns an empty list.
            if (stocks == null)
                return null;

            var aggregatedStocks = new List<StockInfoDto>();

            //for each product and distributor
            foreach (var stockGroup in stocks.GroupBy(x => new { x.ProductId, x.DistributorId }))
            {
                var groupedStocks = stockGroup.ToList();
                var noBatchStock = groupedStocks.Where(x => !x.HasBatchInfo()).ToList();
                var allBatches = groupedStocks.Where(x => x.HasBatchInfo()).ToList();
                
                // A row without batch info is preferred as the source of Id, backup and
                // minimum-stock fields. groupedStocks[0] cannot fail because GroupBy never yields
                // an empty group.
                var firstStock = noBatchStock.FirstOrDefault() ?? groupedStocks[0];

                // Date is the latest date in the group. Stock uses only the non-batch rows when
                // any exist, otherwise the batch rows. For example, a plain row of 10 plus batches
                // of 4 and 6 gives 10, while the batches alone also give 10. Batches sort by
                // expiry with undated ones last, then by batch text.
                var aggregatedStockInfo = new StockInfoDto
                {
                    Id = firstStock.Id,
                    ProductId = firstStock.ProductId,
                    DistributorId = firstStock.DistributorId,
                    Date = groupedStocks.Max(x => x.Date),
                    Stock = noBatchStock.Any() ? noBatchStock.Sum(x => x.Stock) : allBatches.Sum(x => x.Stock),
                    BackupStock = firstStock.BackupStock,
                    BackupDistributorId = firstStock.BackupDistributorId,

                    MinStock = firstStock.MinStock,
                    MinStockAlert = firstStock.MinStockAlert,

                    Batches = allBatches.OrderBy(x => x.ExpiryDate ?? System.DateTime.MaxValue)
                                        .ThenBy(x => x.Batch)
                                        .Select(x => new StockBatchDto
                                        {
                                            Batch = x.Batch,
                                            ExpiryDate = x.ExpiryDate,
                                            Stock = x.Stock
                                        }).ToList(),
                };

                aggregatedStocks.Add(aggregatedStockInfo);
            }

            return aggregatedStocks;
        }
    }
}
