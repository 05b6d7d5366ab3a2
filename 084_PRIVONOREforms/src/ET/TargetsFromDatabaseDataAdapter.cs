/*
 * Resolves and caches display names for person or institution targets, keyed by id and target
 * type. A name comes from the configured SQL scalar query when one is set. Otherwise it comes from
 * the person or institution detail. A key that resolves to no name makes Get throw, and nothing is
 * cached for it, so the next Get tries again. The cached dictionary lives in the shared cache
 * under CacheName, and a static lock guards every access to it.
 */
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System;
using System.Collections.Generic;
using WebClient.Mobile.Helper;

namespace PRIVONOR.Eforms.ET
{
    public class TargetsFromDatabaseDataAdapter : IDictionaryDataAdapter<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto>
    {
        protected EformSettingsProvider EformSettingsProvider { get; set; }
        private PersonHelper PersonHelper { get; set; }
        private InstitutionHelper InstitutionHelper { get; set; }

        private ISQLRunnerDao SQLRunnerDao { get; set; }

        public IEnumerationTableCache Cache { get; set; }
        /// <summary>
        /// The default cache name is the full type name. It can be changed through CacheName before
        /// first use, so that instances keep separate dictionaries.
        /// </summary>
        protected string _cachename = typeof(TargetsFromDatabaseDataAdapter).FullName;

        public string CacheName { get => _cachename;
            set => _cachename = value; }

        public TargetsFromDatabaseDataAdapter(EformSettingsProvider provider, PersonHelper personHelper, InstitutionHelper institutionHelper, IEnumerationTableCache cache, ISQLRunnerDao sqlRunnerDao)
        {
            EformSettingsProvider = provider;
            PersonHelper = personHelper;
            InstitutionHelper = institutionHelper;
            Cache = cache;
            SQLRunnerDao = sqlRunnerDao;
        }

        private readonly static object m_sync = new object();

        protected Dictionary<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto> GetCachedData()
        {

            Dictionary<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto> namecache = Cache.Get<Dictionary<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto>>(CacheName);
            if (namecache == null)
            {
                namecache = new Dictionary<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto>();
                Cache.Add(namecache, CacheName);
            }
            return namecache;
        }

        protected TargetFromDatabaseInfoDto GetIm(TargetNameFromDatabaseKeyDto key)
        {
            lock (m_sync)
            {
                Dictionary<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto> namecache = GetCachedData();
                TargetFromDatabaseInfoDto tgtval = null;
                // On a miss, the name is resolved through the virtual method below, which a
                // subclass can override.
                if (!namecache.TryGetValue(key, out tgtval))
                {
                    tgtval = GetFormattedCustomerNameField(key.Id, key.TargetType);

                    if (tgtval == null)
                    {
                        // A target with no resolvable name throws, and it is not cached, so the
                        // lookup runs again on the next call.
                        throw new ArgumentNullException();
                    }

                    // Add cannot collide, because the key was found missing under the same lock.
                    namecache.Add(key, tgtval);
                }
                return tgtval;
            }
        }

        protected void SetIm(TargetNameFromDatabaseKeyDto key, TargetFromDatabaseInfoDto data)
        {
            lock (m_sync)
            {
                GetCachedData()[key] = data;
            }
        }

        public bool Remove(TargetNameFromDatabaseKeyDto key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                return GetCachedData().Remove(key);
            }
        }

        public TargetFromDatabaseInfoDto Get(TargetNameFromDatabaseKeyDto key)
        {
            return GetIm(key);
        }

        public bool Set(TargetNameFromDatabaseKeyDto key, TargetFromDatabaseInfoDto value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }

        /// <summary>
        /// Reads the settings on every call and returns info carrying the given type and id with
        /// DisplayName filled in, or null when no name is found. Every type other than Person takes
        /// the institution branch.
        /// </summary>
        public virtual TargetFromDatabaseInfoDto GetFormattedCustomerNameField(Guid customerId, TargetTypeEnum type)
        {
            FormConfigDto config = EformSettingsProvider.Settings;

            TargetFromDatabaseInfoDto info = new TargetFromDatabaseInfoDto(type, customerId, null);
            if (type == TargetTypeEnum.Person)
            {
                if (!string.IsNullOrEmpty(config.PersonFromDatabaseQuery))
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // The query must refer to a parameter named PersonId, which is bound to the
                    // target id.
                    parameters["PersonId"] = customerId;
                    object x = SQLRunnerDao.ExecuteScalar(config.PersonFromDatabaseQuery, parameters);
                    // When the first query finds nothing, the person detail for the id is looked
                    // up, and the query is retried with the id of that detail's contact person.
                    // This retry happens only when a detail is found.
                    if (x == null)
                    {
                        var cpd = PersonHelper.GetPersonDetail(customerId);
                        if(cpd != null)
                        {
                            parameters["PersonId"] = cpd.ContactInformation.Person.Id;
                            x = SQLRunnerDao.ExecuteScalar(config.PersonFromDatabaseQuery, parameters);
                        }
                    }
                    if (x == null) return null;
                    info.DisplayName = x.ToString();
                    return info;
                }
                // With no query configured, the name is the print name of the contact person in
                // the person detail, or null if there is no detail.
                var cp = PersonHelper.GetPersonDetail(customerId);
                if (cp == null) return null;
                info.DisplayName = cp.ContactInformation.Person.PrintName;
                return info;
            }
            else
            {
                if (!string.IsNullOrEmpty(config.InstitutionFromDatabaseQuery))
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // The institution query must refer to a parameter named InstitutionId, and
                    // this branch makes no second attempt.
                    parameters["InstitutionId"] = customerId;
                    object x = SQLRunnerDao.ExecuteScalar(config.InstitutionFromDatabaseQuery, parameters);
                    if (x == null) return null;
                    info.DisplayName = x.ToString();
                    return info;
                }
                // With no query configured, the name is the print name of the institution in the
                // institution detail's contact information.
                var cp = InstitutionHelper.GetInstitutionDetail(customerId);
                info.DisplayName = cp.ContactInformation.Institution.PrintName;
                return info;
            }
        }
    }
}
