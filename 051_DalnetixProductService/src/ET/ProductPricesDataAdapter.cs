/*
 * Caches price lists per ProductPricesKey, keeping a separate dictionary in the enumeration table
 * cache for each price type. Get loads a missing key once through ProductPriceDao.FindPriceList,
 * maps each price with CreateDto and stores the list. Set and Remove throw NotSupportedException,
 * so entries are added only through Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Dto.Helper;

namespace Dalnetix.Product.Service.ET
{
    public class ProductPricesDataAdapter : Dalnetix.EnumerationTables.IDictionaryDataAdapter<ProductPricesKey, IList<ProductPriceDto>>
    {
        private static readonly Object m_sync = new Object();
        private const String CacheName = "ProductPricesDataAdapter";
        public EnumerationTables.IEnumerationTableCache Cache { get; set; }
        public IProductPriceDao ProductPriceDao { get; set; }

        public IList<ProductPriceDto> Get(ProductPricesKey key)
        {
            return GetIm(key);
        }

        public bool Set(ProductPricesKey key, IList<ProductPriceDto> value, bool cacheonly = true)
        {
            throw new NotSupportedException();
        }

        public bool Remove(ProductPricesKey key, bool cacheonly = true)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// The lock covers both lookup and load, so concurrent Gets for the same key run the DAO
        /// query once. The cached List itself is returned, so a caller that changes it changes the
        /// cache.
        /// </summary>
        protected List<ProductPriceDto> GetIm(ProductPricesKey key)
        {
            lock (m_sync)
            {
                Dictionary<ProductPricesKey, List<ProductPriceDto>> cache = GetCachedData(key.PriceTypeId);
                List<ProductPriceDto> result;
                if (!cache.TryGetValue(key, out result))
                {
                    result = ProductPriceDao.FindPriceList(null, key.PriceTypeId, key.UseHistory, null).Select(x => x.CreateDto()).ToList();
                    cache[key] = result;
                }
                return result;
            }
        }

        /// <summary>
        /// Picks the dictionary for one price type, so keys with different PriceTypeId values never
        /// share a dictionary. The dictionary is created and added to the cache on first use.
        /// </summary>
        protected Dictionary<ProductPricesKey, List<ProductPriceDto>> GetCachedData(Guid pricetypeid)
        {
            String key = GetCacheKey(pricetypeid);
            Dictionary<ProductPricesKey, List<ProductPriceDto>> result = Cache.Get<Dictionary<ProductPricesKey, List<ProductPriceDto>>>(key);
            if (result == null)
            {
                result = new Dictionary<ProductPricesKey, List<ProductPriceDto>>();
                Cache.Add(result, key);
            }

            return result;
        }
        /// <summary>
        /// A price type id gives a name made of ProductPricesDataAdapter_ followed by the Guid's
        /// default string form.
        /// </summary>
        protected String GetCacheKey(Guid pricetypeid)
        {
            return String.Format("{0}_{1}", CacheName, pricetypeid);
        }
    }
}
