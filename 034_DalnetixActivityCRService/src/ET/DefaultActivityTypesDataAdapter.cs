/*
 * Works out, for each user Guid, default activity types for person visits, institution visits and
 * other activities, and caches each result in one dictionary shared under the class name. On a
 * miss, GetIm finds the user's org units for the current date and widens them through
 * ManageOrgStructureService. For each of three setting maps, it takes the first entry keyed by one
 * of those units, or else the entry keyed by Guid.Empty. A computed result stays in the dictionary
 * until Remove or Set replaces it. A static lock guards all dictionary access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Spring.Util;

namespace Dalnetix.ActivityCR.Service.ET
{
    public class DefaultActivityTypesDataAdapter : IDictionaryDataAdapter<Guid, ActivityTypeDefaultsDto>
    {
        /// <summary>
        /// One lock shared by all instances, since they all read and write the same cached
        /// dictionary.
        /// </summary>
        private readonly static object m_sync = new object();

        private readonly string CacheName = typeof(DefaultActivityTypesDataAdapter).Name;

        public IEnumerationTableCache Cache { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }
        public GeneralSettingsProvider GeneralSettingsProvider { get; set; }
        
        public DefaultActivityTypesDataAdapter()
        {
        }
        /// <summary>
        /// Creates and registers an empty dictionary when the cache has none under CacheName.
        /// Callers hold m_sync so the check and the add happen together.
        /// </summary>
        protected Dictionary<Guid, ActivityTypeDefaultsDto> GetCachedData()
        {
            Dictionary<Guid, ActivityTypeDefaultsDto> data = Cache.Get<Dictionary<Guid, ActivityTypeDefaultsDto>>(CacheName);
            if (data == null)
            {
                data = new Dictionary<Guid, ActivityTypeDefaultsDto>();
                Cache.Add(data, CacheName);
            }
            return data;
        }
        /// <summary>
        /// The whole lookup and computation runs under the lock, so two first requests for one user
        /// compute the defaults only once.
        /// </summary>
        protected ActivityTypeDefaultsDto GetIm(Guid key)
        {
            lock (m_sync)
            {
                // read data
                Dictionary<Guid, ActivityTypeDefaultsDto> dataDict = GetCachedData();
                ActivityTypeDefaultsDto data = null;
                if (dataDict.TryGetValue(key, out data) == false)
                {
                    data = new ActivityTypeDefaultsDto();

                    // The local calendar date is converted with ToUtcDate for the membership
                    // lookup. The cache key holds no date, so a result keeps the memberships of
                    // the day it was first computed.
                    var dateTime = DateTimeExtension.ToUtcDate(DateTime.Now.Date);

                    // Looks up the user's org unit memberships by user id and date.
                    var perous = PersonOrgUnits.ET[new PersonOrgUnitKey {UserId = key, Date = dateTime}];
                    var perouIds = perous.Select(x => x.OrgUnitId).ToList();
                    var perou = new List<Dalnetix.Common.Service.Contract.Dto.PersonOrgUnitDto>();
                    // Each call is passed the shared perou list, which is read after the loop.
                    foreach(var ou in perouIds)
                    {
                        ManageOrgStructureService.GetAssociatedForOUAndSup(ou, perou, false, true);
                    }
         
                    // perouIds is replaced, so only the unit ids gathered in perou are matched
                    // below, with duplicates removed.
                    perouIds = perou.Select(x=>x.OrgUnitId).Distinct().ToList();



                    // DefaultPersonVisitKey
                    var defPersons =
                        GeneralSettingsProvider.Settings.
                        DefaultPersonVisitKey.
                        Where(x => perouIds.Contains(x.Key)).
                        ToList()
                        ;

                    // If several units match, the first matching entry in the order the settings
                    // map enumerates wins, not the closest unit. For example, with settings
                    // entries for units A then B and a user in both, A's value is used.
                    if (defPersons.Any())
                    {
                        data.PersonDefaultActivityType = defPersons[0].Value;
                    }
                    else
                    {
                        // With no unit match, the entry keyed by Guid.Empty acts as the global
                        // default.
                        var defPerson =
                            GeneralSettingsProvider.Settings.
                            DefaultPersonVisitKey.
                            FirstOrDefault(x => x.Key == Guid.Empty).
                            Value;
                        data.PersonDefaultActivityType = defPerson;
                    }

                    // DefaultInstitutionVisitKey
                    var defInstitutions =
                        GeneralSettingsProvider.Settings.
                        DefaultInstitutionVisitKey.
                        Where(x => perouIds.Contains(x.Key)).
                        ToList()
                        ;

                    if (defInstitutions.Any())
                    {
                        data.InstitutionDefaultActivityType = defInstitutions[0].Value;
                    }
                    else
                    {
                        var defInstitution =
                            GeneralSettingsProvider.Settings.
                            DefaultInstitutionVisitKey.
                            FirstOrDefault(x => x.Key == Guid.Empty).
                            Value;
                        data.InstitutionDefaultActivityType = defInstitution;
                    }

                    // DefaultActivityTypeKeyForOu
                    var defOther =
                        GeneralSettingsProvider.Settings.
                        DefaultActivityTypeKeyForOu.
                        Where(x => perouIds.Contains(x.Key)).
                        ToList()
                        ;

                    // Same first-match-then-Guid.Empty rule as above, applied to
                    // DefaultActivityTypeKeyForOu.
                    if (defOther.Any())
                    {
                        data.OtherDefaultActivityType = defOther[0].Value;
                    }
                    else
                    {
                        var otherActType =
                            GeneralSettingsProvider.Settings.
                            DefaultActivityTypeKeyForOu.
                            FirstOrDefault(x => x.Key == Guid.Empty).
                            Value;
                        data.OtherDefaultActivityType = otherActType;
                    }

                    // set to datadict
                    dataDict[key] = data;
                }
                return data;
            }
        }
        protected void SetIm(Guid key, ActivityTypeDefaultsDto data)
        {
            lock (m_sync)
            {
                Dictionary<Guid, ActivityTypeDefaultsDto> dataDict = GetCachedData();
                // Replaces any cached defaults for the key, so later Get calls return this object
                // instead of recomputing.
                dataDict[key] = data;
            }
        }
        #region IDictionaryDataAdapter<ActivityTypeDefaultsDto>
        /// <summary>
        /// cacheonly is not read. Removing an entry makes the next Get recompute it with the
        /// current date and settings.
        /// </summary>
        public bool Remove(Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public ActivityTypeDefaultsDto Get(Guid key)
        {
            return GetIm(key);
        }

        /// <summary>
        /// cacheonly is not read. The result is true whenever value is non-null.
        /// </summary>
        public bool Set(Guid key, ActivityTypeDefaultsDto value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            
            return true;
        }
        #endregion
    }
}
