/*
 * Caches, per user and target pair, the set of ids the value DAO returns for that target group, in
 * one dictionary kept in the enumeration table cache under a fixed name. Get loads a missing pair,
 * Set replaces an entry and Remove drops one. All three run under one static lock shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Spring.Util;

namespace Dalnetix.Common.Business.ET
{
    public class UserTargetDataAdapter : IDictionaryDataAdapter<UserTargetGroupKey, HashSet<Guid>>
    {
        /// <summary>
        /// Static, so all instances and all keys contend on this one object; it also covers the
        /// creation of the cached dictionary.
        /// </summary>
        private static readonly object m_sync = new object();
        private const string CacheName = "UserTargetDataAdapter";

        public HashSet<String> AllowedKeys { get; set; }

        public virtual IDfValueDao DfValueDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        public UserTargetDataAdapter()
        {
        }

        protected Dictionary<UserTargetGroupKey, HashSet<Guid>> GetCachedData()
        {
            var cachedData = Cache.Get<Dictionary<UserTargetGroupKey, HashSet<Guid>>>(CacheName);
            if (cachedData == null)
            {
                cachedData = new Dictionary<UserTargetGroupKey, HashSet<Guid>>();
                Cache.Add(cachedData, CacheName);
            }
            return cachedData;
        }

        #region Imp
        protected HashSet<Guid> GetIm(UserTargetGroupKey key)
        {
            lock (m_sync)
            {
                var data = GetCachedData();
                HashSet<Guid> graph;
                if (!data.TryGetValue(key, out graph))
                {
                    // The DAO result is copied into a new set, so duplicate ids collapse: for ids
                    // a, b, a the cached set holds a and b. An empty result is cached as an empty
                    // set and is not reloaded.
                    graph = new HashSet<Guid>(DfValueDao.GetTargetGroup(key.UserId, key.TargetId));
                    data[key] = graph;
                }
                return graph;
            }
        }

        /// <summary>
        /// Takes the same lock as GetIm, and only the cache is changed.
        /// </summary>
        protected void SetIm(UserTargetGroupKey key, HashSet<Guid> data)
        {
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }

        public bool Remove(UserTargetGroupKey key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                // Only the cached entry goes; the next Get reloads it from the DAO.
                return GetCachedData().Remove(key);
            }
        }

        #endregion

        #region IDictionaryDataAdapter<UserTargetGroupKey,HashSet<Guid>> Members

        public HashSet<Guid> Get(UserTargetGroupKey key)
        {
            return GetIm(key);
        }

        public bool Set(UserTargetGroupKey key, HashSet<Guid> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);

            return true;
        }
        #endregion
    }
}
