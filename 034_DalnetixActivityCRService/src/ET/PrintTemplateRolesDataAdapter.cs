/*
 * Serves a cached list of print template role entries with validity for each Guid key. Unlike a
 * single shared dictionary, each key has its own cache entry named after the class plus the key.
 * Get loads a missing list through PrintTemplateRoleDao and stores it, Set overwrites an entry,
 * and Remove is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Templates.Service.Dto.Helper;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service.ET
{
    public class PrintTemplateRolesDataAdapter : IDictionaryDataAdapter<Guid, IList<OrderedKeyNameWithValidityDto>>
    {
        private const string CacheName = "PrintTemplateRolesDataAdapter";
        private static readonly object m_sync = new object();

        public Dalnetix.EnumerationTables.IEnumerationTableCache Cache { get; set; }

        public Dalnetix.Templates.Dao.Contract.IPrintTemplateRoleDao PrintTemplateRoleDao { get; set; }

        /// <summary>
        /// For a key g, the name is the constant, an underscore, and g in Guid's default hyphenated
        /// format, giving one cache entry per key.
        /// </summary>
        private string GetCacheName(Guid key)
        {
            return CacheName + "_" + key.ToString();
        }

        #region IDictionaryDataAdapter<Guid,IList<OrderedKeyNameWithValidityDto>> Members
        public IList<OrderedKeyNameWithValidityDto> Get(Guid key)
        {
            return GetIm(key);
        }
        /// <summary>
        /// The lock covers the cache read, the DAO load and the store, so concurrent first requests
        /// for a key load it once.
        /// </summary>
        private IList<OrderedKeyNameWithValidityDto> GetIm(Guid key)
        {
            lock (m_sync)
            {
                // read data

                IList<OrderedKeyNameWithValidityDto> data = GetCachedData(key);
                // Only a missing entry triggers a load. A cached empty list is non-null and is
                // returned as is.
                if (data == null)
                {
                    data =
                        PrintTemplateRoleDao.FindByRole(key).
                        Select(TemplateExt.CreatePrintTemplateRoleDtoWithValidity).
                        ToList()
                        ;

                    SetIm(key, data);
                }
                return data;
            }
        }
        protected IList<OrderedKeyNameWithValidityDto> GetCachedData(Guid key)
        {
            string cacheName = GetCacheName(key);
            return Cache.Get<IList<OrderedKeyNameWithValidityDto>>(cacheName);
        }
        protected void SetIm(Guid key, IList<OrderedKeyNameWithValidityDto> data)
        {
            string cacheName = GetCacheName(key);
            Cache.Add(data, cacheName);
        }
        /// <summary>
        /// Cached lists can only be replaced through Set, never removed through this adapter.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// cacheonly is not read. The given list overwrites the key's cache entry through SetIm,
        /// and the result is true whenever value is non-null.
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
