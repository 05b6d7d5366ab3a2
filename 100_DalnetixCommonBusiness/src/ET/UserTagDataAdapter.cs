/*
 * Caches, per user id, the tag DTOs built from the user's tags, in one dictionary kept in the
 * enumeration table cache under a fixed name. Get builds a missing entry from the tag DAO while
 * holding a lock on that dictionary. Set replaces an entry, and Remove drops one so the next Get
 * rebuilds it.
 */
using System;
using System.Collections.Generic;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Dto.Helper;
using Spring.Util;

namespace Dalnetix.Common.Business.ET {

    public class UserTagDataAdapter : IDictionaryDataAdapter<Guid, IList<TagDto>> {

        private const string CacheName = "UserTagDataAdapter";

        public IUserTagDao UserTagDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        #region Imp

        /// <summary>
        /// Every method here starts from this dictionary. It creates and registers an empty one
        /// when the cache has none, and takes no lock itself.
        /// </summary>
        protected Dictionary<Guid, IList<TagDto>> GetCachedData() {
            var data = Cache.Get<Dictionary<Guid, IList<TagDto>>>(CacheName);
            if (data == null) {
                data = new Dictionary<Guid, IList<TagDto>>();
                Cache.Add(data, CacheName);
            }

            return data;
        }

        public IList<TagDto> GetDataIm(Guid key) {
            var data = GetCachedData();
            IList<TagDto> graph = null;
            lock (data) {
                if (!data.ContainsKey(key)) {
                    var tags = UserTagDao.GetUserTags(key);
                    graph = new List<TagDto>();
                    foreach (var usertag in tags) {
                        // User tags whose Tag is null, or whose conversion yields null, are left
                        // out of the list.
                        var tagdto = usertag.Tag?.CreateTagDto();
                        if (tagdto != null){
                            graph.Add(tagdto);
                        }
                    }

                    // An empty list is cached for a user with no tags, so later calls skip the
                    // DAO.
                    data.Add(key, graph);
                }
                if (data.ContainsKey(key)) {
                    graph = data[key];
                }
            }

            return graph;
        }

        protected void SetIm(Guid key, IList<TagDto> data) {
            var cached = GetCachedData();
            lock (cached) {
                cached[key] = data;
            }
        }
        #endregion

        public bool Remove(Guid key, bool cacheonly = true) {
            var cached = GetCachedData();
            lock (cached) {
                return cached.Remove(key);
            }
        }

        #region IDictionaryDataAdapter<Guid,IList<TagDto>> Members

        /// <summary>
        /// Read-only transaction covering the DAO query made on a cache miss.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<TagDto> Get(Guid key) {
            return GetDataIm(key);
        }

        public bool Set(Guid key, IList<TagDto> value, bool cacheonly = true) {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);

            return true;
        }

        #endregion
    }
}
