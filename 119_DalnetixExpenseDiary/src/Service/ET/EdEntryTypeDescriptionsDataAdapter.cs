/*
 * Caches a list of entry descriptions (id and value) for each entry type Guid. Each list is loaded
 * from the description DAO on first request, and all lists live in one dictionary held in the
 * shared enumeration table cache. Every read, write and removal runs under one static lock. Remove
 * makes the next Get reload that type from the DAO, while Set replaces a list without touching the
 * database.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Spring.Util;

namespace Dalnetix.ExpenseDiary.Service.ET
{
    public class EdEntryTypeDescriptionsDataAdapter : IDictionaryDataAdapter<Guid, EdDescriptionListDto>
    {
        /// <summary>
        /// Key under which the single dictionary holding every entry type's list is kept in Cache.
        /// </summary>
        private const string CacheName = "EdEntryTypeDescriptionsDataAdapter";

        public IEnumerationTableCache Cache { get; set; }

        public IEdEntryDescriptionDao EdEntryDescriptionDao { get; set; }

        /// <summary>
        /// This is static, so all adapter instances serialize on it; GetCachedData takes no lock
        /// itself and is only called while it is held.
        /// </summary>
        private static readonly object m_sync = new object();

        protected Dictionary<Guid, EdDescriptionListDto> GetCachedData()
        {
            var result = Cache.Get<Dictionary<Guid, EdDescriptionListDto>>(CacheName);

            if (result == null)
{
                result = new Dictionary<Guid, EdDescriptionListDto>();
                Cache.Add(result, CacheName);
            }

            return result;
        }

        protected EdDescriptionListDto GetIm(Guid key)
        {
            lock (m_sync)
            {
                var cachedData = GetCachedData();
                EdDescriptionListDto result = null;

                // A miss queries the DAO and caches the result even when it is empty, so a type
                // with no descriptions is not queried again until Remove evicts it.
                if (!cachedData.TryGetValue(key, out result)) {
                    result = new EdDescriptionListDto();
                    var edvalues = EdEntryDescriptionDao.SearchByType(key);
                    result.List = edvalues.Select(x => new EdDescriptionListItemDto() { Id = x.Id, Value = x.Description }).ToList();
                    cachedData[key] = result;
                }

                return result;
            }
        }

        protected void SetIm(Guid key, EdDescriptionListDto data)
        {
            // This write happens under m_sync, like the one in GetIm.
            lock (m_sync)
            {
                var cachedData = GetCachedData();
                cachedData[key] = data;
            }
        }

        public EdDescriptionListDto Get(Guid key)
        {
            return GetIm(key);
        }

        public bool Set(Guid key, EdDescriptionListDto value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }

        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

    }
}
