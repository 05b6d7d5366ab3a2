/*
 * Keeps per-user lists of cost centers in one dictionary, held by IEnumerationTableCache under the
 * class name. On a miss for a user id, GetDataIm loads all user/cost center relations and keeps
 * those active today. It groups them by user and writes every user's list into the dictionary, not
 * just the requested one. Get reads through GetDataIm, Set overwrites an entry and Remove drops
 * one, and each locks the dictionary instance itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Security.Service.Contract;
using Spring.Util;


/// <summary>
/// Összerendelés: Alkalmazáshoz kiadott költséghelyek - Felhasználók
/// </summary>
namespace Dalnetix.Common.Business.ET
{
    public class UserCostCentersEnumDataAdapter : IDictionaryDataAdapter<Guid, IList<CostCenterDto>>
    {
        public IDao<UserCostCenterRelation> UserCostCenterRelationDao { get; set; }
        public IEnumerationTableCache Cache { get; set; }
        public ISecurityService SecurityService { get; set; }
        private readonly string CacheName = typeof(UserCostCentersEnumDataAdapter).Name;
        public UserCostCentersEnumDataAdapter()
            : base()
        {

        }

        /// <summary>
        /// Fetches the dictionary cached under CacheName, or registers a new empty one; it takes no
        /// lock itself.
        /// </summary>
        protected Dictionary<System.Guid, IList<CostCenterDto>> GetCachedData()
        {
            Dictionary<System.Guid, IList<CostCenterDto>> data = Cache.Get<Dictionary<System.Guid, IList<CostCenterDto>>>(this.CacheName);
            if (data == null)
            {
                data = new Dictionary<System.Guid, IList<CostCenterDto>>();
                Cache.Add(data, this.CacheName);
            }
            return data;
        }

        /// <summary>
        /// Filling and reading the cached dictionary happens under a lock on the dictionary.
        /// </summary>
        public IList<CostCenterDto> GetDataIm(System.Guid key)
        {
            Dictionary<System.Guid, IList<CostCenterDto>> data = GetCachedData();

            // vegigmennek az összes relationon es elátrolom userenként a hozzá tartozó költséghelyek listáját
            lock (data)
            {
                if (!data.ContainsKey(key))
                {

                    // A relation counts when ValidFrom is null or on or before today, and ValidTo
                    // is null or after today. A relation with ValidFrom today and ValidTo tomorrow
                    // is included; one with ValidTo today is not.
                    foreach (IGrouping<Guid, UserCostCenterRelation> items in UserCostCenterRelationDao.List(true).Where((x) =>
                    {
                        if (x.ValidFrom != null && x.ValidFrom <= DateTime.Today)
                        {
                            if (x.ValidTo == null || x.ValidTo > DateTime.Today)
                            {
                                return true;
                            }
                        }
                        else if (x.ValidFrom == null && (x.ValidTo == null || x.ValidTo > DateTime.Today))
                        {
                            return true;
                        }
                        return false;
                    })
                        .GroupBy(x => x.User.Id))
                    {
                        List<CostCenterDto> dtos = items.Select(x => x.CostCenter.CreateDto()).ToList();

                        // Existing entries of other users are overwritten with the fresh result,
                        // including lists put in by Set.
                        if (data.ContainsKey(items.Key))
                        {
                            data[items.Key] = dtos;
                        }
                        else
                        {
                            data.Add(items.Key, dtos);
                        }
                    }
                }

                // visszatérés az aktuális userhöz tartozó listával
                IList<CostCenterDto> list = null;
                // A user with no active relations gets a new empty list that is not stored, so the
                // next call for that key repeats the full load.
                if (data.ContainsKey(key))
                {
                    list = data[key];
                }
                if (list != null)
                {
                    return list;
                }
                else
                {
                    IList<CostCenterDto> dtos = new List<CostCenterDto>();
                    return dtos;
                }
            }
        }

        protected void SetIm(System.Guid key, IList<CostCenterDto> data)
        {
            Dictionary<System.Guid, IList<CostCenterDto>> cached = GetCachedData();
            lock (cached)
            {
                cached[key] = data;
            }
        }

        public bool Remove(System.Guid key, bool cacheonly = true)
        {
            Dictionary<System.Guid, IList<CostCenterDto>> cached = GetCachedData();
            lock (cached)
            {
                // Returns false when the key was not cached; either way, the next Get for it
                // reloads.
                return cached.Remove(key);
            }
        }

        public IList<CostCenterDto> Get(Guid key)
        {
            return this.GetDataIm(key);
        }

        /// <summary>
        /// Returns true after storing. The value stays until a reload triggered by a missing key
        /// overwrites it.
        /// </summary>
        public bool Set(Guid key, IList<CostCenterDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            this.SetIm(key, value);
            return true;
        }
    }
}
