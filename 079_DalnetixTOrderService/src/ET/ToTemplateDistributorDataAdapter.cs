/*
 * Maps a template GUID to the GUIDs of its distributors, loading each template's list from the DAO
 * the first time it is requested. All lists live in one dictionary stored under a single cache
 * name. Get, Set and Remove read or change that dictionary under a static lock shared by every
 * instance.
 */
namespace Dalnetix.TOrder.Service.ET
{
    using System.Linq;
    using System.Collections.Generic;

    using Dalnetix.EnumerationTables;
    using Dalnetix.TOrder.Dao.Contract;

    using Spring.Util;

    public class ToTemplateDistributorDataAdapter : IDictionaryDataAdapter<global::System.Guid, IList<global::System.Guid>>
    {
        private const string CacheName = "ToTemplateDistributorDataAdapter";

        #region Properties

        public IEnumerationTableCache Cache { get; set; }

        public IToTemplateDistributorDao ToTemplateDistributorDao { get; set; }

        #endregion

        /// <summary>
        /// Returns the shared dictionary, creating an empty one and adding it to the cache when
        /// none is there; callers then add or remove entries on the returned object directly.
        /// </summary>
        protected Dictionary<global::System.Guid, IList<global::System.Guid>> GetCachedData()
        {
            var data = this.Cache.Get<Dictionary<global::System.Guid, IList<global::System.Guid>>>(CacheName);
            if (data == null)
            {
                data = new Dictionary<global::System.Guid, IList<global::System.Guid>>();
                this.Cache.Add(data, CacheName);
            }

            return data;
        }

        protected IList<global::System.Guid> GetIm(global::System.Guid key)
        {
            // The static lock makes the lookup and load atomic for all instances; SetIm and Remove
            // take it as well.
            lock (m_sync)
            {
                var data = this.GetCachedData();
                IList<global::System.Guid> distributors;
                // A template with no distributors gets an empty list stored, so the DAO is not
                // queried for it again until the entry is removed.
                if (!data.TryGetValue(key, out distributors))
                {
                    distributors = this.ToTemplateDistributorDao.FindDistributor(key)
                        .Select(x => x.Distributor)
                        .ToList();

                    data[key] = distributors;
                }

                return distributors;
            }
        }

        protected void SetIm(global::System.Guid key, IList<global::System.Guid> data)
        {
            lock (m_sync)
            {
                this.GetCachedData()[key] = data;
            }
        }

        private static readonly object m_sync = new object();

        public IList<global::System.Guid> Get(global::System.Guid key)
        {
            return this.GetIm(key);
        }

        /// <summary>
        /// Overwrites the cached list for the key without touching the DAO, so a later Get returns
        /// exactly this value.
        /// </summary>
        public bool Set(global::System.Guid key, IList<global::System.Guid> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");
            this.SetIm(key, value);
            return true;
        }

        /// <summary>
        /// Drops only the cached entry and returns false if the key was never loaded; the next Get
        /// reloads it from the DAO.
        /// </summary>
        public bool Remove(global::System.Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return this.GetCachedData().Remove(key);
            }
        }
    }
}
