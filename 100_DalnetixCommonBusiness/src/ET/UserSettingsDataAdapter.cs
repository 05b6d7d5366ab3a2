/*
 * Caches setting DTOs per user, each user having a separate dictionary in the enumeration table
 * cache, and writes changed settings back through the setting DAO. Get loads a missing setting by
 * its key and caches it only when one is found. Set saves a new or changed value, then drops the
 * user's whole dictionary and starts a fresh one holding just the saved setting. One static lock
 * guards Get and Set across all instances, and Set calls Get inside it, which works because C#
 * lock is re-entrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dao;
using System.Xml.Linq;
using Spring.Util;

namespace Dalnetix.Common.Business.ET {

    public class UserSettingsDataAdapter : IDictionaryDataAdapter<UserSettingsKey, SettingDto> {

        private const string CacheName = "UserSettingsDataAdapter";

        private static readonly object m_sync = new object();
        public ISettingDao SettingDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        public IList<String> AllowedKeys { get; set; }

        #region Imp

        /// <summary>
        /// The name is CacheName, an underscore, then the Guid in its default hyphenated form, so
        /// each user id maps to a separate cache entry.
        /// </summary>
        protected String GetCacheKey(Guid userid)
        {
            return String.Format("{0}_{1}", CacheName, userid);
        }

        protected Dictionary<UserSettingsKey, SettingDto> GetCachedData(Guid userid) {
            var cacheName=GetCacheKey(userid);
            var data=Cache.Get<Dictionary<UserSettingsKey, SettingDto>>(cacheName);
            if (data==null) {
                data=new Dictionary<UserSettingsKey, SettingDto>();
                Cache.Add(data,cacheName);
            }

            return data;
        }

        protected SettingDto GetIm(UserSettingsKey key) {
            lock (m_sync)
            {
                var data=GetCachedData(key.UserId);
                SettingDto graph=null;
                if (!data.TryGetValue(key,out graph)) {
                    var settings = SettingDao.GetByKey(key.UserId, new List<String> { key.Key });
                    // A key with no stored setting yields null and nothing is cached, so each
                    // later Get for that key queries the DAO again.
                    graph = settings.Select(x => x.CreateDto()).ToList().FirstOrDefault();
                    if (graph!=null) {
                        data[key]=graph;
                    }
                }

                return graph;
            }
        }

        protected void SetIm(UserSettingsKey key, SettingDto data) {
            lock (m_sync)
            {
                // A null value returns before any lookup or save, leaving the store and the cache
                // untouched.
                if (data == null)
                {
                    return;
                }

                // Chooses between insert and update by looking the setting up, from the cache or
                // else from the DAO.
                var originKey = GetIm(key);
                Setting setting = null;
                if (originKey == null)
                {
                    setting = new Setting { Value = data.Value, Key = data.Key, Owner = data.Owner };
                    setting = SettingDao.Save(setting);
                    data.Id = setting.Id;
                }
                else
                {
                    setting = SettingDao.Find(originKey.Id);
                    // Values are compared ignoring case, so changing "true" to "True" saves
                    // nothing and the cached copy keeps the stored spelling.
                    if (!setting.Value.Equals(data.Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        setting.Value = data.Value;
                        setting = SettingDao.Save(setting);
                    }
                }

                // Remove takes the user's dictionary out of the cache, so the GetCachedData call
                // below creates a new one, and the user's other settings are loaded again on
                // demand.
                Remove(key);

                var cachedData = GetCachedData(key.UserId);
                // The cached DTO is built from the saved or found entity, not from the value
                // passed in.
                cachedData[key] = setting.CreateDto();
            }
        }
        #endregion

        #region IDictionaryDataAdapter<UserSettingsKey,SettingDto> Members

        public SettingDto Get(UserSettingsKey key) {
            return GetIm(key);
        }

        public bool Set(UserSettingsKey key, SettingDto value, bool cacheonly=true) {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);

            return true;
        }

        public bool Remove(UserSettingsKey key, bool cacheonly=true){
            var cachedData = GetCachedData(key.UserId);
            Cache.Remove(GetCacheKey(key.UserId));

            return cachedData.Remove(key);
        }
        #endregion
    }
}
