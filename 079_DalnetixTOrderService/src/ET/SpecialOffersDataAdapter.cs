/*
 * Loads special-offer detail lists for a date-and-ID key on demand and keeps each list as its own
 * entry in the injected enumeration-table cache. Get goes through GetIm. Under a static lock,
 * GetIm checks the cache and, on a miss, queries the sales-discount DAO, turns the rows into DTOs
 * with the special-offers helper and stores the result. Set and Remove write or drop a single
 * entry, while Clear calls Clear on the whole cache object.
 */
namespace Dalnetix.TOrder.Service.ET
{
    using System.Collections.Generic;
    using Dalnetix.Core.Dto;
    using Dalnetix.EnumerationTables;
    using Dalnetix.TOrder.Dao.Contract;
    using Dalnetix.TOrder.Dao.Contract.Domain;
    using Dalnetix.TOrder.Service.Contract.Dto;
    using Dalnetix.TOrder.Service.Helper;
    using Spring.Util;

    public class SpecialOffersDataAdapter : IDictionaryDataAdapter<DateIdKey, IList<SpecialOfferDetailDto>>
    {
        private const string CacheName = "SpecialOffersDataAdapter";
        private static readonly object m_sync = new object();

        /// <summary>
        /// Builds the entry name from the adapter prefix, an underscore and the key's ToString
        /// text, so each DateIdKey gets its own entry.
        /// </summary>
        private string GetCacheName(DateIdKey key)
        {
            return CacheName + "_" + key.ToString();
        }

        #region Properties
        public IEnumerationTableCache Cache { get; set; }

        public virtual ISalesDiscountTorelDao SalesDiscountTorelDao { get; set; }

        public SpecialOffersHelper SpecialOffersHelper { get; set; }

        #endregion

        protected IList<SpecialOfferDetailDto> GetCachedData(DateIdKey key)
        {
            var cacheName = this.GetCacheName(key);
            return this.Cache.Get<IList<SpecialOfferDetailDto>>(cacheName);
        }

        protected IList<SpecialOfferDetailDto> GetIm(DateIdKey key)
        {
            // The lock is static, so the check-and-load sequence runs one at a time across all
            // instances of the adapter.
            lock (m_sync)
            {
                var data = this.GetCachedData(key);
                if (data == null)
                {
                    // key.Date.Date drops the time of day, so a key at 14:30 queries offers for
                    // midnight of that day, and the helper receives the same truncated date.
                    IList<SalesDiscountTorel> allDistributors = this.SalesDiscountTorelDao.FindSpecialOffers(key.Id, null, null, null, key.Date.Date);
                    data = this.SpecialOffersHelper.GetSpecialOfferList(allDistributors, key.Date.Date);
                    this.SetIm(key, data);
                }

                return data;
            }
        }

        protected void SetIm(DateIdKey key, IList<SpecialOfferDetailDto> data)
        {
            this.Cache.Add(data, this.GetCacheName(key));
        }

        /// <summary>
        /// Calls Clear on the injected cache as a whole rather than removing only the names built
        /// by GetCacheName.
        /// </summary>
        public void Clear()
        {
            this.Cache.Clear();
        }

        public IList<SpecialOfferDetailDto> Get(DateIdKey key)
        {
            return this.GetIm(key);
        }

        public bool Set(DateIdKey key, IList<SpecialOfferDetailDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");
            this.SetIm(key, value);
            return true;
        }

        public bool Remove(DateIdKey key, bool cacheonly = true)
        {
            this.Cache.Remove(this.GetCacheName(key));
            return true;
        }
    }
}
