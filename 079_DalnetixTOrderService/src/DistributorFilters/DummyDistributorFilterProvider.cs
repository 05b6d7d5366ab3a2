/*
 * Supplies the distributors for transfer orders from the cache. On a cache miss it loads them once
 * through the distributor service and stores them under a fixed key.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.DistributorFilters
{
	public class DummyDistributorFilterProvider : IDistributorFilterProvider
	{
        protected IMaintainDistributorService DistributorService { get; set; }
        protected ICacheService CacheService { get; set; }

        public IList<DistributorDto> GetDistributorsForTransferOrders(System.Guid? institutionId)
        {
            // The key does not contain institutionId, so every institution gets the same cached
            // list.
            var cacheKey = "DummyDistrForTO";
            var result = CacheService.Get<IList<DistributorDto>>(cacheKey);
            if (result == null)
            {
                result = DistributorService.GetDistributors(null, false, false, true);
                CacheService.Add(result, cacheKey);
            }
            return result;
        }
    }
}
