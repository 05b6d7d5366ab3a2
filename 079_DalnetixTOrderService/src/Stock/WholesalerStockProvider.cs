/*
 * Reads wholesaler stock through the DAO, with caching. GetStockDistributorId picks which branch
 * of a distributor to use, based on recent sales, and caches that choice for a day. GetStockInfo
 * loads and caches the stock list for a distributor and day for three hours. The two methods share
 * only the cache service and the key prefix.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Dto.Helper;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TOrder.Service.Stock
{
    public class WholesalerStockProvider : IStockProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<WholesalerStockProvider>();

        public string Name { get; protected set; }

        public bool StoreExactData { get { return false; } }

        private const string CachePrefix = "WholesalerStockProvider";

        protected ICacheService CacheService { get; set; }
        protected IMaintainDistributorService DistributorService { get; set; }
        protected IStockInfoDao StockInfoDao { get; set; }
        protected ISalesDataDao SalesDataDao {get;set;}

        /// <summary>
        /// Chooses which branch's stock to check: the parent or the child branch that sold most to
        /// this institution in the last three months, cached for a day per distributor,
        /// institution and institution code.
        /// </summary>
        public virtual Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            // A null institution or code leaves an empty key segment, so calls without them share
            // one entry.
            string MappingCacheKey = $"{CachePrefix}_Mapping_{distributorId}_{institutionId}_{distributorInstitutionCode}";
            var cache = CacheService.Get<DistributorDto>(MappingCacheKey);
            if (cache == null)
            {
                Log.Information("Cache miss for key: '{0}", MappingCacheKey);

                var dParent = Distributors.ET[distributorId];

                if (dParent == null)
                {
                    Log.Error("Distributor with ID: '{0}' not found", distributorId);
                    // Nothing is cached for an unknown distributor, so each such call repeats the
                    // lookup and logs again.
                    return null;
                }

                // Only direct children whose Parent is this distributor are considered; deeper
                // descendants are not.
                var dChilds = Distributors.ET.Where(d => dParent.Equals(d.Parent)).ToList();

                // Summary rows are matched to distributors through SalesDataId, and the highest
                // Count wins. For example, a parent with a count of 3 and a child with 7 gives the
                // child. No rows or no matches fall back to the parent. When no code is given, "%"
                // is passed in its place.
                cache = SalesDataDao.SoldSummary(
                    from: DateTime.Today.AddMonths(-3), 
                    to: DateTime.Today, 
                    institutionId: institutionId, 
                    distributors: new Guid[] { dParent.Id }.Union(dChilds.Select(c => c.Id)), 
                    info1: distributorInstitutionCode ?? "%")                
                .ToList().Join(Distributors.ET, s => s.Distrib, d => d.SalesDataId, (s,d) => new {s, d})                
                .OrderByDescending(a => a.s.Count)
                .Select(a => a.d)
                .FirstOrDefault() ?? dParent;

                // The cache key includes institutionId, so each institution keeps its own choice
                // for the same distributor and code.
                CacheService.Add(cache, MappingCacheKey, DateTimeOffset.Now.AddDays(1));
            }

            return cache.Id;
        }

        public virtual List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            // The date is cut to its day before conversion, so any time on the same day yields the
            // same key and query date.
            date = date.HasValue ? date.Value.Date.ToUtcDate() : DateTime.Today.ToUtcDate();

            // A null distributorId leaves an empty key segment.
            string CacheKey = $"{CachePrefix}_StockInfo_{distributorId}_{date:yyyyMMddHHmm}";

            // noCache skips only the read; the fresh list is still stored and its three-hour
            // lifetime restarts.
            var list = noCache ? null : CacheService.Get<List<StockInfoDto>>(CacheKey);
            if (list == null)
            {
                Log.Information("Cache miss for key: '{0}", CacheKey);
                list = StockInfoDao.GetStockInfo(date.Value, distributorId).Select(x => x.CreateDto()).ToList();
                CacheService.Add(list, CacheKey, DateTimeOffset.Now.AddHours(3));
            }

            return list;
        }
    }
}
