/*
 * Caches brand DTOs by id in one dictionary held in the injected enumeration table cache. The
 * first Get for a brand loads it through ProductSearchService.GetBrandDetail. All reads, writes
 * and removals run under one static lock, so every instance shares that lock, and instances given
 * the same Cache also share the dictionary stored under the fixed name.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Spring.Util;

namespace Dalnetix.Product.Service.ET
{
    public class BrandsDataAdapter : Dalnetix.EnumerationTables.IDictionaryDataAdapter<Guid, BrandDto>
    {
        private static readonly Object m_sync = new Object();
        private const String CacheName = "BrandsDataAdapter";
        public Contract.IProductSearchService ProductSearchService { get; set; }
        public EnumerationTables.IEnumerationTableCache Cache { get; set; }

        /// <summary>
        /// When the cache returns null for the name, this creates an empty dictionary and registers
        /// it. Callers hold m_sync, so within this class only one dictionary gets registered.
        /// </summary>
        protected Dictionary<Guid, BrandDto> GetCachedData()
        {
            Dictionary<Guid, BrandDto> result = Cache.Get<Dictionary<Guid, BrandDto>>(CacheName);
            if (result == null)
            {
                result = new Dictionary<Guid, BrandDto>();
                Cache.Add(result, CacheName);
            }

            return result;
        }

        protected BrandDto GetIm(Guid key)
        {
            lock (m_sync)
            {
                Dictionary<Guid, BrandDto> cache = GetCachedData();
                BrandDto result;
                // A null cached from GetBrandDetail counts as present, so it is returned again
                // without a new lookup.
                if (!cache.TryGetValue(key, out result))
                {
                    result = ProductSearchService.GetBrandDetail(key);
                    cache[key] = result;
                }
                return result;
            }
        }

        protected void SetIm(Guid key, BrandDto data)
        {
            // Writes under the same lock that GetIm holds.
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }

        /// <summary>
        /// Returns whether the key was cached. The next Get for that key reloads it from the search
        /// service.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public BrandDto Get(Guid key)
        {
            return GetIm(key);
        }

        public bool Set(Guid key, BrandDto value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }
    }
}
