/*
 * Lazily loads and caches, for each type, state and group box key, the list of role rights (role
 * id, role code and an editable flag) taken from the active group-box visibility rows. The
 * dictionary behind the cache is kept in the shared enumeration table cache under a fixed name and
 * is created on first use. Get fills a missing entry from the DAO and keeps it. Set overwrites an
 * entry and Remove evicts one. Every read and write runs under one static lock.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.ET
{
    public class FormGroupBoxRightsDataAdapter : IDictionaryDataAdapter<GroupBoxRightsKey, IList<FormGroupBoxRight>>
    {
        /// <summary>
        /// Because the name is fixed, every instance of this adapter reads and writes the same
        /// cached dictionary.
        /// </summary>
        private const string CacheName = "FormGroupBoxRightsDataAdapter";

        protected virtual IEnumerationTableCache Cache { get; set; }

        protected virtual IDao<CoGroupBoxVisibility> CoGroupBoxVisibilityDao { get; set; }

        protected virtual IUserGroupDao UserGroupDao { get; set; }

        public FormGroupBoxRightsDataAdapter(IDao<CoGroupBoxVisibility> groupboxVisibility, IUserGroupDao userGroup, IEnumerationTableCache cache)
        {
            Cache = cache;
            UserGroupDao = userGroup;
            CoGroupBoxVisibilityDao = groupboxVisibility;
        }

        /// <summary>
        /// Static, so one lock covers all instances, which matches the single shared dictionary.
        /// </summary>
        private readonly static object m_sync = new object();

        /// <summary>
        /// Gets the dictionary from the cache, or creates and registers an empty one. It takes no
        /// lock itself, so callers hold m_sync to keep two threads from each creating and adding a
        /// dictionary.
        /// </summary>
        protected Dictionary<GroupBoxRightsKey, IList<FormGroupBoxRight>> GetCachedData()
        {

            Dictionary<GroupBoxRightsKey, IList<FormGroupBoxRight>> rightscache = Cache.Get<Dictionary<GroupBoxRightsKey, IList<FormGroupBoxRight>>>(CacheName);
            if (rightscache == null)
            {
                rightscache = new Dictionary<GroupBoxRightsKey, IList<FormGroupBoxRight>>();
                Cache.Add(rightscache, CacheName);
            }
            return rightscache;
        }

        protected IList<FormGroupBoxRight> GetIm(GroupBoxRightsKey key)
        {
            lock (m_sync)
            {
                Dictionary<GroupBoxRightsKey, IList<FormGroupBoxRight>> rightscache = GetCachedData();
                IList<FormGroupBoxRight> tgtval = null;
                // On a miss, all active visibility rows are filtered on the key's type, state and
                // group box ids. A key with no matching rows caches an empty list, so it is not
                // queried again.
                if (!rightscache.TryGetValue(key, out tgtval))
                {
                    tgtval = (from b in CoGroupBoxVisibilityDao.GetActive(false)
                              where b.CoType.Id == key.Type && b.StateRight.State.Id == key.State && b.GroupBox.Id == key.GroupBox
                              select new { Role = b.StateRight.Role, IsEditable = b.IsEditable })
                                                        .ToList()
                                                        .Select(x => new FormGroupBoxRight(x.Role.Id, x.Role.RoleDefinition.Code, x.IsEditable))
                                                        .ToList();
                    // Later Get calls for this key return this same list instance until Remove or
                    // Set replaces it.
                    rightscache[key] = tgtval;
                }
                return tgtval;
            }
        }

        /// <summary>
        /// Writes under the same lock as GetIm.
        /// </summary>
        protected void SetIm(GroupBoxRightsKey key, IList<FormGroupBoxRight> data)
        {
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }

        /// <summary>
        /// Evicts only the cached entry, and the next Get reloads it from the DAO. Returns false
        /// when the key was not cached.
        /// </summary>
        public bool Remove(GroupBoxRightsKey key, bool cacheonly = true)
        {

            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public IList<FormGroupBoxRight> Get(GroupBoxRightsKey key)
        {
            return GetIm(key);
        }

        /// <summary>
        /// Both arguments must be non-null. The cached entry is replaced without touching the DAO,
        /// and the result is always true.
        /// </summary>
        public bool Set(GroupBoxRightsKey key, IList<FormGroupBoxRight> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }

        public GroupBoxRightsKey[] GetKeys()
        {
            throw new NotImplementedException();
        }

        public IList<string>[] GetValues()
        {
            throw new NotImplementedException();
        }
    }
}
