/*
 * Serves a cached list of role entries with validity for each Guid key, loaded through
 * ActivityTypeRoleDao. All keys share one dictionary held in the enumeration table cache under the
 * class name. Get loads and stores a list when its key is missing, Set overwrites an entry, and
 * Remove drops only the cached entry. Every read and write of the dictionary happens under one
 * static lock shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service.ET
{
    public class ActivityTypeRolesDataAdapter : IDictionaryDataAdapter<Guid, IList<OrderedKeyNameWithValidityDto>>
    {
        /// <summary>
        /// Static, so every instance locks the same object, matching the single cache entry they
        /// all share.
        /// </summary>
        private readonly static object m_sync = new object();

        private readonly string CacheName = typeof(ActivityTypeRolesDataAdapter).Name;

        public IUserDao UserDao { get; set; }

        public IActivityTypeRoleDao ActivityTypeRoleDao { get; set; }
        public IEnumerationTableCache Cache { get; set; }
       
        public ActivityTypeRolesDataAdapter()
        {
        }
        /// <summary>
        /// If the cache holds no dictionary under CacheName, a new empty one is created and
        /// registered. All shown callers hold m_sync, so two threads cannot each register their own
        /// dictionary.
        /// </summary>
        protected Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>> GetCachedData()
        {
            Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>> data = Cache.Get<Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>>>(CacheName);
            if (data == null)
            {
                data = new Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>>();
                Cache.Add(data, CacheName);
            }
            return data;
        }
        /// <summary>
        /// On a miss, the key is passed to FindByRoleId and the mapped list is stored even when it
        /// is empty. Later calls then return that same list without querying again.
        /// </summary>
        protected IList<OrderedKeyNameWithValidityDto> GetIm(Guid key)
        {
            lock (m_sync)
            {
                Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>> data = GetCachedData();
                IList<OrderedKeyNameWithValidityDto> data2 = null;
                if (data.TryGetValue(key, out data2) == false)
                {
                    data2 = ActivityTypeRoleDao.FindByRoleId(key).
                        Select(x => x.CreateDtoWithValidity()).
                            ToList();
                    data[key] = data2;
                }
                return data2;
            }
        }
        /// <summary>
        /// Writes while holding m_sync.
        /// </summary>
        protected void SetIm(Guid key, IList<OrderedKeyNameWithValidityDto> data)
        {
            lock (m_sync)
            {
                Dictionary<Guid, IList<OrderedKeyNameWithValidityDto>> dataDict = GetCachedData();
                dataDict[key] = data;
            }
        }
        #region IDictionaryDataAdapter<IList<OrderedKeyNameWithValidityDto>>
        /// <summary>
        /// cacheonly is not read. The result is false when the key was not cached, and the next Get
        /// reloads it from the DAO.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public IList<OrderedKeyNameWithValidityDto> Get(Guid key)
        {
            return GetIm(key);
        }

        /// <summary>
        /// cacheonly is not read, and the result is true whenever value is non-null. The given list
        /// replaces any cached or loaded one for the key.
        /// </summary>
        public bool Set(Guid key, IList<OrderedKeyNameWithValidityDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            
            return true;
        }
        #endregion

    }
}
