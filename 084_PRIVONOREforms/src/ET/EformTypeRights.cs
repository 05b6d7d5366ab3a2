/*
 * Builds, for each user id, the list of form type ids that user may work with, and serves it
 * through a dictionary table backed by a data adapter. The adapter keeps one dictionary in the
 * enumeration table cache under a fixed name and fills a user's entry on first request. The entry
 * holds the types linked to the user's groups plus every type that no group link restricts. Reads,
 * writes and removals all take one static lock, so the check-and-fill cannot interleave with a set
 * or remove. While an entry stays cached, later changes to groups or types are not re-read.
 */
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using PRIVONOR.Eforms.Contract.Dto;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.Common.Dao.Contract;
using Spring.Util;

namespace PRIVONOR.Eforms.ET
{
    public class EformTypeRights : AbstractDictionaryTable<Guid, IList<Guid>>
    {
        static EformTypeRights _tet;
        /// <summary>
        /// Resolves the table from the service locator on first use; under a race the factory may
        /// run more than once, but only one instance is published.
        /// </summary>
        public static EformTypeRights ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<EformTypeRights>());

        static EformTypeRights()
        {
            StaticInitialize();
        }

        /// <summary>
        /// Calling this empty method from outside forces the static constructor to run.
        /// </summary>
        public static void StaticInitialize() { }
    }

    public class EformTypeRightsDataAdapter : IDictionaryDataAdapter<Guid, IList<Guid>>
    {
        private const string CacheName = "EformTypeRightsDataAdapter";
        /// <summary>
        /// Static, so a single lock covers every adapter instance, matching the single shared cache
        /// entry.
        /// </summary>
        static readonly object m_sync = new object();

        protected virtual IEnumerationTableCache Cache { get; set; }
        protected virtual ICoTypeInGroupDao CoTypeInGroupDao { get; set; }
        protected virtual Dalnetix.Common.Dao.Contract.IUserGroupDao UserGroupDao { get; set; }
        protected virtual IUserDao UserDao { get; set; }

        public EformTypeRightsDataAdapter(Dalnetix.Common.Dao.Contract.IUserGroupDao userGroupDao, Dalnetix.Contract.Dao.Contract.ICoTypeInGroupDao coTypeInGroupDao, Dalnetix.EnumerationTables.IEnumerationTableCache cache, IUserDao userDao)
        {
            Cache = cache;
            CoTypeInGroupDao = coTypeInGroupDao;
            UserGroupDao = userGroupDao;
            UserDao = userDao;
        }

        #region Private methods
        /// <summary>
        /// Creates and registers an empty dictionary when the cache holds none; every caller holds
        /// m_sync, so two threads cannot both create it.
        /// </summary>
        protected Dictionary<Guid, IList<Guid>> GetCachedData()
        {
            Dictionary<Guid, IList<Guid>> cachedData = Cache.Get<Dictionary<Guid, IList<Guid>>>(CacheName);

            if (cachedData == null)
            {
                cachedData = new Dictionary<Guid, IList<Guid>>();
                Cache.Add(cachedData, CacheName);
            }

            return cachedData;
        }

        protected IList<Guid> GetIm(Guid key)
        {
            lock (m_sync)
            {
                var data = GetCachedData();

                IList<Guid> value = null;

                if (!data.TryGetValue(key, out value))
                {
                    // Ids of all groups the user belongs to.
                    var groupsIds = UserDao.GetGroups(key).Select(x => x.Id).ToList();
                    // Form types linked to any of those groups, without duplicates.
                    value = CoTypeInGroupDao.FindByGroups(groupsIds).Select(x => x.Type.Id).Distinct().ToList();
                    if (value == null)
                        value = new List<Guid>();
                    // Every type returned for a null group list counts as restricted to the groups
                    // linked to it.
                    var restricted = CoTypeInGroupDao.FindByGroups(null).Select(x => x.Type.Id).Distinct().ToList();

                    // Types outside the restricted list are open to every user.
                    IEnumerable<Guid> ids2 = FormTypeDetails.ET.Select(x => x.Id).Where(id => !restricted.Contains(id));
                    // Union also removes duplicates. Example: groups grant {A}, restricted is
                    // {A,B}, known types are {A,B,C}, so the cached list is {A,C}.
                    value = value.Union(ids2).ToList();

                    data[key] = value;
                }

                return value;
            }
        }

        /// <summary>
        /// Writes under the same lock used by GetIm.
        /// </summary>
        protected void SetIm(Guid key, IList<Guid> data)
        {
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }
        #endregion

        #region IDictionaryDataAdapter<Guid, IList<Guid>> Members

        /// <summary>
        /// Drops only the cached entry and ignores cacheonly, so the next Get rebuilds the list
        /// from the DAOs.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public IList<Guid> Get(Guid key)
        {
            return GetIm(key);
        }

        public bool Set(Guid key, IList<Guid> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            // Overwrites the cached entry, and later Gets return this list without rebuilding it.
            SetIm(key, value);

            return true;
        }

        #endregion

    }
}
