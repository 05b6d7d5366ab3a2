/*
 * Links search configurations to organisational units and stores those links through the
 * SearchConfigOrgUnitDO singleton, handing work on the wrapped configuration to a SearchConfigBO.
 * ConfigBO builds a new SearchConfigBO over Values.Config on every read, so state lives in the
 * shared configuration value object rather than in the wrapper. Static helpers list links by
 * owner, configuration key and validity date, load the configuration contents for a list, and pick
 * or switch the default configuration. GetGridConfigList gathers configurations from a user's
 * business units and assigned org units, drops duplicates, then loads them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Data;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Data.Sql.SearchConfig;
using System.Linq;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects.SearchConfig {

    public class SearchConfigOrgUnitBO {

        private SearchConfigOrgUnitVO _vo;

        public SearchConfigOrgUnitVO Values {
            get { return _vo; }
            set { _vo = value; }
        }

        /// <summary>
        /// Each access builds a fresh wrapper, so consecutive ConfigBO calls use different wrappers
        /// over the same Values.Config.
        /// </summary>
        public SearchConfigBO ConfigBO {
            get { return new SearchConfigBO(Values.Config); }
        }

        #region konstruktory

        public SearchConfigOrgUnitBO() {
        }

        public SearchConfigOrgUnitBO(SearchConfigOrgUnitVO pVo) {
            Values = pVo;
        }

        /// <summary>
        /// Values must be assigned before the ConfigBO call, because ConfigBO reads Values.Config.
        /// </summary>
        public SearchConfigOrgUnitBO(SearchConfigVO.ConfigKey pCfgKey) {
            Values = new SearchConfigOrgUnitVO(pCfgKey);
            ConfigBO.LoadDefaultFieldKeys();
        }

        /// <summary>
        /// The dynamic field groups passed in are loaded into the configuration before the default
        /// field keys.
        /// </summary>
        public SearchConfigOrgUnitBO(SearchConfigVO.ConfigKey pCfgKey, List<DynFldGroupVO> pDynFldGroups) {
            Values = new SearchConfigOrgUnitVO(pCfgKey, pDynFldGroups);
            ConfigBO.loadDynFldGroups();
            ConfigBO.LoadDefaultFieldKeys();
        }

        #endregion konstruktory

        #region persistence

        public bool Save(UserVO pChangeUser) {
            return Save(pChangeUser, true);
        }

        /// <summary>
        /// When saveConfig is true, a missing configuration type is looked up from the string form
        /// of the config key, and the configuration is saved first. The org unit link is saved only
        /// if that succeeded. When saveConfig is false, only the link is saved.
        /// </summary>
        public bool Save(UserVO pChangeUser, bool saveConfig) {
            bool retVal = true;

            if (saveConfig)
            {
                if (Values.Config.Type == null)
                {
                    Values.Config.Type = SearchConfigTypeBO.getItemByKey(SearchConfigVO.mapConfigKeyToStr(Values.Config.CfgKey));
                }
                retVal = ConfigBO.Save(pChangeUser, false);
            }

            if (retVal) {
                retVal = SearchConfigOrgUnitDO.Instance.save(Values, pChangeUser);
            }
            return retVal;
        }

        public static bool SyncSave(SearchConfigOrgUnitVO pVO)  {
            return SearchConfigOrgUnitDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(DataRow pData)  {
            return SearchConfigOrgUnitDO.Instance.SyncSave(pData);
        }

        public bool Delete(UserVO pChangeUser) {
            return Delete(pChangeUser, false);
        }

        /// <summary>
        /// The result of deleting the configuration is ignored, and only the link deletion result
        /// is returned. The single-argument overload keeps the configuration.
        /// </summary>
        public bool Delete(UserVO pChangeUser, bool deleteConfig) {
            if (deleteConfig) {
                ConfigBO.Delete(pChangeUser);
            }
            return SearchConfigOrgUnitDO.Instance.delete(Values,pChangeUser);
        }

        public List<SearchConfigOrgUnitVO> findByConfig(SearchConfigVO pVO){
            return SearchConfigOrgUnitDO.Instance.findByConfig(pVO);
        }

        #endregion persistence

        #region search and load

        public static List<SearchConfigOrgUnitVO> List() {
            return SearchConfigOrgUnitDO.Instance.list();
        }

        /// <summary>
        /// Passes a null owner and a null date, whereas the owner overloads pass DateTime.Now as
        /// the validity date.
        /// </summary>
        public static IEnumerable<SearchConfigOrgUnitVO> List(SearchConfigVO.ConfigKey pCfgKey) {
            return List(null, pCfgKey, null);
        }

        public static IEnumerable<SearchConfigOrgUnitVO> List(OrgUnitVO pOwner, SearchConfigVO.ConfigKey pCfgKey) {
            return List(pOwner, pCfgKey, DateTime.Now);
        }

        public static IEnumerable<SearchConfigOrgUnitVO> List(OrgUnitVO pOwner, SearchConfigVO.ConfigKey? pCfgKey, DateTime? pValidDate) {
            return SearchConfigOrgUnitDO.Instance.List(pOwner, pCfgKey, pValidDate);
        }

        public static IEnumerable<SearchConfigOrgUnitVO> List(OrgUnitVO pOwner) {
            return List(pOwner, null, DateTime.Now);
        }

        /// <summary>
        /// For each entry, sets the language, dynamic groups and distributors and turns on
        /// IncludeCyclePlan before loading, so the load sees them. Afterwards the pseudo fields
        /// TG_OWNER and ACTIVE_0011 are appended when the loaded XML defines them, each with a
        /// caption from shared strings.
        /// </summary>
        public static void LoadConfigObjects(List<SearchConfigOrgUnitVO> list, List<DynFldGroupVO> pDynFldGroups, string language, List<DistributorVO> distributors, List<string> bannedFields, List<RoleVO> roleList) {
            foreach (SearchConfigOrgUnitVO item in list) {
                item.Config.Language = language;
                item.Config.DynFldGroups = pDynFldGroups;
                item.Config.Distributors = distributors;
                item.Config.IncludeCyclePlan = true;

                SearchConfigBO loader = new SearchConfigBO(item.Config);
                loader.Load(bannedFields, false, roleList);

                // The definition is read with language en and its caption is then overwritten, so
                // en affects only the description.
                var fld = item.Config.Data.SelectSingleNode("/config/fields/field[@key='TG_OWNER']");
                if (fld != null) {
                    SearchConfigFieldVO tgOwnerVo = new SearchConfigFieldVO();
                    new SearchConfigFieldBO(tgOwnerVo).loadFromXml(fld, "en");
                    tgOwnerVo.Caption = SharedStringsHelper.Text("txtRepresentative", "Representative");
                    item.Config.Fields.Add(tgOwnerVo);
                }

                // add pseudo field to for valid address filter
                fld = item.Config.Data.SelectSingleNode("/config/fields/field[@key='ACTIVE_0011']");
                if (fld != null)
                {
                    SearchConfigFieldVO tgOwnerVo = new SearchConfigFieldVO();
                    new SearchConfigFieldBO(tgOwnerVo).loadFromXml(fld, "en");
                    tgOwnerVo.Caption = SharedStringsHelper.Text("txtValidAddress", "Address is Valid");
                    item.Config.Fields.Add(tgOwnerVo);
                }
            }
        }

        /// <summary>
        /// Does nothing when the current default equals pConfig. Otherwise it clears the flag on
        /// the current default, or on the first entry when none is flagged, and sets the flag on
        /// pConfig.
        /// </summary>
        public static void SetDefaultConfig(List<SearchConfigOrgUnitVO> list, SearchConfigOrgUnitVO pConfig) {
            SearchConfigOrgUnitVO defaultCfg = GetDefaultConfig(list);
            if (defaultCfg.Equals(pConfig))
                return;
            defaultCfg.Config.IsDefault = false;
            pConfig.Config.IsDefault = true;
        }

        /// <summary>
        /// Returns the first configuration flagged as default, else the first entry, else null for
        /// an empty list.
        /// </summary>
        public static SearchConfigOrgUnitVO GetDefaultConfig(List<SearchConfigOrgUnitVO> list) {
            foreach (SearchConfigOrgUnitVO cfg in list) {
                if (cfg.Config.IsDefault) {
                    return cfg;
                }
            }
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// Returns null when no entry has the id.
        /// </summary>
        public static SearchConfigOrgUnitVO GetConfigById(List<SearchConfigOrgUnitVO> list, Guid pId) {
            return list.FirstOrDefault(c => c.Id == pId);
        }

        #region User Guide Suggester

        /// <summary>
        /// vrati konfiguracie podla BU. prejde BU pouzivatela, pripadne BU ku ktorym je pouzivatel priradeny
        /// </summary>
        public static List<SearchConfigOrgUnitVO> GetGridConfigList(UserVO owner, SearchConfigVO.ConfigKey pCfgKey, List<DynFldGroupVO> pDynFldGroups,string language,List<DistributorVO> distributors,List<string> bannedFields, List<RoleVO> roleList)
        {
            // Configurations for the user's business units are collected first; Contains relies on
            // the value object's equality to skip duplicates.
            ArrayList bus = new TelsaVio.Core.Objects.OrgUnitBO().getBUbyUser(owner.Id);

            List<SearchConfigOrgUnitVO> list = new List<SearchConfigOrgUnitVO>();

            foreach (OrgUnitVO item in bus)
            {
                foreach (SearchConfigOrgUnitVO cfg in List(item, pCfgKey))
                {
                    if (!list.Contains(cfg))
                        list.Add(cfg);
                }
            }

            // Assigned org units are added only when owner, Person and OrgUnits are all non-null.
            // Because they come after the business units, GetDefaultConfig falls back to a
            // business-unit entry when none is flagged.
            if (owner != null && owner.Person != null && owner.Person.OrgUnits != null)
            {
                foreach (BEOrgUnitVO boe in owner.Person.OrgUnits )
                {
                    foreach (SearchConfigOrgUnitVO cfg in List(boe.OrgUnit, pCfgKey))
                    {
                        if (!list.Contains(cfg))
                            list.Add(cfg);
                    }
                }
            }


            // Loading runs once on the merged list after duplicates are skipped, so each distinct
            // configuration is loaded once.
            LoadConfigObjects(list,pDynFldGroups,language ,distributors,bannedFields,roleList);

            return list;
        }

        #endregion
        #endregion search and load

    }

}
