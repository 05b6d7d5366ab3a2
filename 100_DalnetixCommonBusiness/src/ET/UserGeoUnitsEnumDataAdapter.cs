/*
 * Caches, per user id, the geo units the user is associated with as of today, in one dictionary
 * kept in the enumeration table cache under a fixed name. Get loads a missing entry through the
 * DAO while holding a lock on that dictionary. Set overwrites an entry, and Remove drops one so
 * the next Get reloads it.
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
using Dalnetix.Security.Service.Contract;
using Spring.Util;

namespace Dalnetix.Common.Business.ET {

    public class UserGeoUnitsEnumDataAdapter : IDictionaryDataAdapter<Guid, IList<GeoUnitDto>> {

        private const string CacheName = "UserGeoUnitsEnumDataAdapter";

        public IBeGeoUnitDao BeGeoUnitDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }

        public ISecurityService SecurityService { get; set; }

        #region Imp

        /// <summary>
        /// Returns the dictionary registered under CacheName, creating and adding an empty one if
        /// the cache has none; it takes no lock itself, so callers lock the returned dictionary
        /// before touching it.
        /// </summary>
        protected Dictionary<Guid, IList<GeoUnitDto>> GetCachedData() {
            var data = Cache.Get<Dictionary<Guid, IList<GeoUnitDto>>>(CacheName);
            if (data == null) {
                data = new Dictionary<Guid, IList<GeoUnitDto>>();
                Cache.Add(data, CacheName);
            }

            return data;
        }

        public IList<GeoUnitDto> GetDataIm(Guid key) {
            var data = GetCachedData();
            IList<GeoUnitDto> graph = null;
            lock (data) {
                if (!data.ContainsKey(key)) {
                    // Associations are read as of DateTime.Today, and the list built from them is
                    // kept as is until Remove or Set replaces the entry.
                    var relations = BeGeoUnitDao.GetAssociationsForUser(key, DateTime.Today);
                    graph = new List<GeoUnitDto>();
                    foreach (var rel in relations) {
                        // The item comes from the shared GeoUnits table, so an owned unit is marked on
                        // a copy and the shared object stays unmarked for the other users.
                        var enumItem = GeoUnits.ET[rel.GeoUnit.Id];
                        if (rel.RelationType.Key == "GEOUNITOWNER") {
                            enumItem = (GeoUnitDto)enumItem.WithLocalizedName(enumItem.Name);
                            enumItem.IsUserOwn = true;
                        }

                        graph.Add(enumItem);
                    }

                    // An empty list is stored too when the user has no associations, so the DAO is
                    // not queried again for that key.
                    data.Add(key, graph);
                }
                // Returns whatever list the dictionary holds for the key, whether it was just
                // loaded here or stored earlier by Set.
                if (data.ContainsKey(key)) {
                    graph = data[key];
                }
            }

            return graph;
        }

        protected void SetIm(Guid key, IList<GeoUnitDto> data) {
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

        #region IDictionaryDataAdapter<Guid,IList<GeoUnitDto>> Members

        /// <summary>
        /// Read-only Spring transaction around the lazy load, since a cache miss runs the DAO
        /// query.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<GeoUnitDto> Get(Guid key) {
            return GetDataIm(key);
        }

        public bool Set(Guid key, IList<GeoUnitDto> value, bool cacheonly = true) {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);

            return true;
        }

        #endregion
    }
}
