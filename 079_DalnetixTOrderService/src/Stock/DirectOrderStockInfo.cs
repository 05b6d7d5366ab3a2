/*
 * Computes the current stock for two fixed distributors by starting from the last stock snapshot
 * and subtracting product amounts ordered since that snapshot's date. GetStockDistributorId picks
 * the distributor from the geo unit of the institution's address, using the listed geo unit ids.
 * GetStockInfo uses the same list to limit which geo units' order amounts are subtracted. The
 * adjusted list is cached for ten minutes per distributor id, so the subtraction runs only on a
 * cache miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Dto.Helper;

namespace Dalnetix.TOrder.Service.Stock
{
    public class DirectOrderStockInfo : IStockProvider
    {
        /// <summary>
        /// Distributor returned for every institution whose geo unit is not in the list below,
        /// including when no institution detail is found.
        /// </summary>
        private static readonly Guid CalnenixDistributorId = new Guid("B127EFE7-1E5F-4E80-AD5C-CA374F8C94C6");
        /// <summary>
        /// Distributor returned for institutions in the listed geo units; GetStockInfo compares the
        /// requested id against it to choose which geo units to count.
        /// </summary>
        private static readonly Guid IbadesaDistributorId = new Guid("556C8867-AFDA-4AE5-AC89-1E8B6DF47D28");

        /// <summary>
        /// Geo unit ids that route an institution to IbadesaDistributorId and that divide the order
        /// sums between the two distributors.
        /// </summary>
        private static readonly List<Guid> CanarianGeoUnitsId = new List<Guid>
                                                                {
                                                                    Guid.Parse("EF9D7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("D1A17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("B3A17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("8CA47B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("CCA27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("EDA27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("C0A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("D2A17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("9DA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("479F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("25A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("26A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("1FA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("27A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("20A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("22A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("28A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("23A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("24A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("29A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("1CA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("1DA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("1EA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("21A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("EE9F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7FA47B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("9CA47B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("9AA47B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7E9F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("F2A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("6A9D7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("ED9D7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7F9E7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("819E7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("BE9E7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("819F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("B59F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("BD9F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("C29F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("C49F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("E99F7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("44A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("0EA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("0FA07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("10A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("11A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("12A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("13A07B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("9CA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("24A47B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("74A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("3CA17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("B1A17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("CCA17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("F0A17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("0DA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("19A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("76A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("77A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("78A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("79A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7AA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7BA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7CA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7DA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7EA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("7FA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("80A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("4A9E7B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("E1A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("86A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("45A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("4CA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("67A37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("8AA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("9BA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("CCA37B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("FAA17B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("46A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("86A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("92A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("BAA27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                    Guid.Parse("C7A27B50-1859-E011-BBA2-7071BC9D61AC"),
                                                                };

        public string Name { get; set; }
        public bool StoreExactData { get { return false; } }
        protected ICacheService CacheService { get; set; }
        protected IManageOrderService OrderService { get; set; }
        protected IStockInfoDao StockInfoDao { get; set; }
        protected IInstitutionSearchService InstitutionSearchService { get; set; }
        /// <summary>
        /// Passed unchanged to SumAmountByProducts together with the snapshot date; it is not read
        /// anywhere else here.
        /// </summary>
        protected Guid CountedFromStateId { get; set; }
        /// <summary>
        /// Passed unchanged to SumAmountByProducts as one of its filters.
        /// </summary>
        protected List<Guid> ConfirmedStateIds { get; set; }
        /// <summary>
        /// Passed unchanged to SumAmountByProducts as one of its filters.
        /// </summary>
        protected List<Guid> DirectTemplateIds { get; set; }

        /// <summary>
        /// Only the institution id is used; the distributor id, distributor code and template id
        /// have no effect on the result.
        /// </summary>
        public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode, Guid? templateId = null)
        {
            // Only the first entry of the returned detail list is inspected.
            var instDetail = this.InstitutionSearchService.GetInstitutionDetail(institutionId, null);

            // A null or empty detail list falls through to the default distributor instead of
            // failing.
            if (instDetail != null && instDetail.Count > 0 && CanarianGeoUnitsId.Contains(instDetail[0].Institution.Address.GeoUnit.Id))
            {
                return IbadesaDistributorId;
            }
            return CalnenixDistributorId;
        }

        /// <summary>
        /// Returns the snapshot stock minus amounts already ordered since the snapshot. Unlike the
        /// template-based provider, a null distributorId is not resolved and goes to the DAO and
        /// cache key as null.
        /// </summary>
        public List<StockInfoDto> GetStockInfo(Guid? distributorId = null, DateTime? date = null, string distributorInstitutionCode = null, bool noCache = false, Guid? templateId = null, Guid? institutionId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null, Guid? backupDistributorId = null)
        {
            // The key uses distributorId exactly as passed, so each distributor gets its own
            // cached list.
            var cacheKey = "DirectOrderStockInfo" + distributorId;

            // With noCache set, the cached value is bypassed but then overwritten with the freshly
            // computed list.
            var stockInfo = noCache
                                ? null
                                : CacheService.Get<List<StockInfoDto>>(cacheKey);

            // The subtraction is done only here, on a miss. This keeps a cached list from being
            // reduced a second time on later reads.
            if (stockInfo == null)
            {
                stockInfo =
                    StockInfoDao.GetLastStockSnapshot(distributorId).Select(s => s.CreateDto()).ToList();

                // An empty snapshot skips the order sums entirely and is cached as an empty list.
                if (stockInfo.Any())
                {
                    //stock snapshot date is in the past, we have to count from there
                    var stockSnapshotDate = stockInfo.Select(s => s.Date).First();

                    // For Ibadesa only the listed geo units are counted. For any other distributor
                    // id, every known geo unit except the listed ones is counted. The variable
                    // name describes only the second case.
                    var allGeoUnitsWithoutCanarian = distributorId == IbadesaDistributorId
                                                         ? CanarianGeoUnitsId
                                                         : GeoUnits.ET.Data.Select(x => x.Id).Where(x => !CanarianGeoUnitsId.Contains(x)).ToList()
                        ;

                    // The result maps product id to an amount. The snapshot date comes from the
                    // first item, and that one date is used for the whole list.
                    var sums = OrderService.SumAmountByProducts(stockSnapshotDate, CountedFromStateId, ConfirmedStateIds, DirectTemplateIds, allGeoUnitsWithoutCanarian);

                    // The DTOs are changed in place, and the same list is then cached, so cached
                    // entries already hold the reduced stock.
                    foreach (StockInfoDto item in stockInfo)
                    {
                        int sum;
                        // Products with no orders keep their snapshot stock. For example, a
                        // snapshot stock of 50 with 12 ordered since gives 38. The result can go
                        // below zero if more was ordered than the snapshot held.
                        if (sums.TryGetValue(item.ProductId, out sum))
                            item.Stock -= sum;
                    }
                }


                // Expiry is ten minutes from local time; within that window, new orders are not
                // reflected unless noCache is used.
                CacheService.Add(stockInfo, cacheKey, DateTime.Now.AddMinutes(10));
            }

            return stockInfo;
        }
    }
}
