/*
 * Builds and caches, per Guid key, the tag DTOs of the address tags that the DAO returns for that
 * key. The per-key lists live in one dictionary stored in the shared enumeration-table cache under
 * a fixed name. Get loads a key on its first request and serves it from the dictionary afterwards.
 * Set overwrites an entry and Remove drops it. Each read or write of the dictionary happens inside
 * a lock on the dictionary instance itself.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Spring.Transaction.Interceptor;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
    public class AddressTagDataAdapter : IDictionaryDataAdapter<Guid, IList<TagDto>>
    {
        #region Properties

        public IAddressTagDao AddressTagDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the shared dictionary, creating an empty one and registering it in the cache
        /// when none is stored yet.
        /// </summary>
        protected Dictionary<Guid, IList<TagDto>> GetCachedData()
        {
            var cached = Cache.Get<Dictionary<Guid, IList<TagDto>>>(CacheName);
            if (cached == null)
            {
                cached = new Dictionary<Guid, IList<TagDto>>();
                Cache.Add(cached, CacheName);
            }

            return cached;
        }

        
        public IList<TagDto> GetDataIm(Guid key)
        {
            var cached = this.GetCachedData();
            IList<TagDto> items = null;
            // Locking the dictionary object serializes every caller that receives this same
            // instance from the cache.
            lock (cached)
            {
                if (!cached.ContainsKey(key))
                {
                    IList<AddressTag> addressTags = this.AddressTagDao.GetAddressTags(key);
                    items = new List<TagDto>();

                    foreach (AddressTag addressTag in addressTags)
                    {
                        // Address tags without a Tag, or whose CreateTagDto yields null, are
                        // skipped, so the list can be shorter than addressTags. An empty list is
                        // still cached, so the DAO is not queried again for that key.
                        Tag dramerex = addressTag.Tag;
                        TagDto d = dramerex?.CreateTagDto();
                        if (d != null)
                        {
                            items.Add(d);
                        }
                    }

                    // Access to the cached dictionary is serialized by the lock above.
                    cached.Add(key, items);
                }

                // Reading back from the dictionary covers both a freshly loaded entry and one
                // cached earlier, for example by Set.
                if (cached.ContainsKey(key))
                {
                    items = cached[key];
                }
            }

            return items;
        }

        
        protected void SetIm(Guid key, IList<TagDto> data)
        {
            var cached = this.GetCachedData();
            lock (cached)
            {
                cached[key] = data;
            }
        }

        
        /// <summary>
        /// cacheonly is not read; the result is false when the key was not cached.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            var cached = this.GetCachedData();
            lock (cached)
            {
                return cached.Remove(key);
            }
        }

        #endregion

        #region Implementation of ICanBeCached<Guid,IList<TagDto>>

        /// <summary>
        /// Through a Spring proxy, the DAO load on a cache miss runs in a read-only transaction.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<TagDto> Get(Guid key)
        {
            return this.GetDataIm(key);
        }

        public bool Set(Guid key, IList<TagDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, nameof(key));
            // A null list throws here, before the cache is touched; otherwise Set always reports
            // true.
            AssertUtils.ArgumentNotNull(value, nameof(value));
            this.SetIm(key, value);
            return true;
        }

        private const string CacheName = "AddressTagDataAdapter";

        #endregion
    }
}
