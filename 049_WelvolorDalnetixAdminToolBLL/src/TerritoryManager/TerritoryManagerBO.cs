/*
 * Manages search configurations for an admin tool as a singleton business object. It reads
 * configurations and their user, group and org-unit assignments from core business objects, turns
 * them into view objects through factories, and can apply pending request changes with
 * ApplyChanges. It also supplies the editor's catalogues: fields per config type, which come from
 * a temporary search config or from parsed module settings, plus localisation overrides,
 * client-info, distributor and cycle-plan fields, periods, profiles, aggregates and item types.
 * Most public methods rethrow any failure as a BusinessException. GetMaxPriority finds the users a
 * config reaches, then reuses GetConfigsForList through GetAffectedConfigs to find other configs
 * of the same kind and type that reach those users, and derives a priority above theirs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.BLL.Contract;
using Welvolor.Dalnetix.AdminTool.BLL.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.BLL.ModuleSettings;
using Welvolor.Dalnetix.AdminTool.BLL.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.BLL.SalesData;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.VO.TerritoryManager;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using DistributorVO = welvolor.dalnetix.Core.Values.DistributorVO;
using PeriodVO = Welvolor.Dalnetix.AdminTool.VO.Periods.PeriodVO;
using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
using CoreTypeVO = TelsaVio.Core.Values.TypeVO;
using BEOrgUnitVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BEOrgUnitVO;
using ActivityStateTypeVO = welvolor.dalnetix.Core.Values.ActivityStateTypeVO;
using PeriodTypeVO = welvolor.dalnetix.Core.Values.PeriodTypeVO;
using UserProfileGroupTypeVO = welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO;
using TypeGroupVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeGroupVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.TerritoryManager
{
    /// <summary>
    /// All callers share the one object returned by Instance, and it keeps no per-request state.
    /// Each call therefore reloads its data from the core business objects.
    /// </summary>
    public class TerritoryManagerBO : ITerritoryManagerBO
    {
        /// <summary>
        /// Stays null until Instance is first read, and is then reused for the rest of the process.
        /// </summary>
        private static TerritoryManagerBO instance = null;
        /// <summary>
        /// Protected, so code outside the class and its subclasses must go through Instance.
        /// </summary>
        protected TerritoryManagerBO() { }

        public static TerritoryManagerBO Instance
        {
            get {
                // The object is created lazily on the first read, and every later read returns the
                // same reference.
                if (instance == null)
                    instance = new TerritoryManagerBO();

                return instance;
            }
        }
        
        /// <summary>
        /// Sets ItemsCount on each config only when the flag is true; otherwise the list comes back
        /// untouched. The same list instance is changed in place and returned, so the caller's
        /// variable and the result refer to the same objects.
        /// </summary>
        private List<ATConfigVO> fillItemsCount(List<ATConfigVO> items, DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated,
            Guid pOrgUnitID, bool fillItemsCount)
        {
            if (!fillItemsCount)
                return items;

            // Item counts are loaded once for the whole date window, org unit and deactivation
            // filter, as a lookup keyed by config id. This avoids a query per config.
            var itemsCount = SearchConfigBO.listItemsCount(pDateFrom, pDateTo, pHideDeactivated, pOrgUnitID);
            foreach (var item in items)
            {
                // If the bulk lookup has the config's id, its entry is counted by
                // TerritoryManagerHelper.CountConfigs. Otherwise the count falls back to the
                // number of items already on the VO, which for a config loaded without data may be
                // zero.
                item.ItemsCount = itemsCount.ContainsKey(item.Id)
                    ? TerritoryManagerHelper.CountConfigs(itemsCount[item.Id])
                    : item.Items.Count;
            }

            return items;
        }

        /// <summary>
        /// Call this method to retrieve configuration for list
        /// </summary>
        /// <param name="pDateFrom"></param>
        /// <param name="pDateTo"></param>
        /// <param name="pHideDeactivated"></param>
        /// <param name="pOrgUnitID"></param>
        /// <param name="pApplyRPEData"></param>
        /// <param name="cfgKind"></param>        
        /// <param name="cfgType"></param>        
        /// <returns></returns>
        public List<ATConfigVO> GetConfigsForList(DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated, Guid pOrgUnitID, bool pApplyRPEData, ATConfigVO.CfgKind cfgKind, string cfgType, bool fillItemsCount = false)
        {
            try
            {
                // The configs are loaded without their item data, so this list stays light. Each
                // one becomes an ATConfigVO, and pending request changes are applied when
                // pApplyRPEData is set.
                var configs = SearchConfigBO.listWithoutData(pDateFrom, pDateTo, pHideDeactivated, pOrgUnitID).Select(TerritoryManagerFactory.CreateATConfigVO).ApplyChanges(pApplyRPEData).ToList();
                //items count
                configs = this.fillItemsCount(configs, pDateFrom, pDateTo, pHideDeactivated, pOrgUnitID, fillItemsCount);
                // The assignment tables and their master lists (org units, users, groups) are
                // loaded whole rather than per config. They are joined in memory below.
                var configOrgUnits = SearchConfigOrgUnitBO.List().Select(TerritoryManagerFactory.CreateATConfigOrgUnitVO).ApplyChanges(pApplyRPEData).ToList();
                var orgUnits = OrgUnitBO.List().Select(OrgUnitFactory.CreateOrgUnitVO).ApplyChanges(pApplyRPEData).ToList();
                var configUsers = SearchConfigUserBO.List().Select(TerritoryManagerFactory.CreateATConfigUserVO).ApplyChanges(pApplyRPEData).ToList();
                var users = TelsaVio.Core.Objects.UserBO.ListForAT().Select(UsrManagerFactory.CreateATUserVO).ApplyChanges(pApplyRPEData).ToList();
                var configGroups = SearchConfigUserGroupBO.List().Select(TerritoryManagerFactory.CreateATConfigGroupVO).ApplyChanges(pApplyRPEData).ToList();
                var groups = welvolor.dalnetix.Core.Objects.GroupBO.List().Select(RoleManagementFactory.CreateATGroupVO).ApplyChanges(pApplyRPEData).ToList();

                // The validity check runs after the counts are filled, so counts are computed for
                // configs that are then dropped here.
                configs = configs.Where(cfg => cfg.IsValid(pDateFrom, pDateTo)).ToList();

                // These inner joins drop any assignment whose user, group or org unit is missing
                // from its master list. Grouping by config id then gives each dictionary key
                // exactly one entry, so ToDictionary cannot hit a duplicate key.
                var usersByConfigId = configUsers.Join(users, cu => cu.UserId, u => u.Id, (cu, u) => new { cu, u }).GroupBy(g => g.cu.SearchConfigId).ToDictionary(pair => pair.Key);
                var groupsByConfigId = configGroups.Join(groups, cug => cug.GroupId, g => g.Id, (cug, g) => new { cug, g }).GroupBy(grp => grp.cug.SearchConfigId).ToDictionary(i => i.Key);
                var orgUnitsByConfigId = configOrgUnits.Join(orgUnits, cou => cou.OrgUnitId, ou => ou.Id, (cou, ou) => new { cou, ou }).GroupBy(g => g.cou.ConfigId).ToDictionary(i => i.Key);

                // Only one assignment kind is attached per config, checked in this order: groups,
                // then users, then org units. A config with both groups and users gets only its
                // groups and group names filled.
                foreach (var config in configs)
                {
                    if (groupsByConfigId.ContainsKey(config.Id))
                    {
                        var searchConfigUserGroups = groupsByConfigId[config.Id].Select(i => i.cug).ToList();
                        config.UserGroups = searchConfigUserGroups;
                        if (searchConfigUserGroups.Count > 1)
                        {
                            // The names are joined with commas and no spaces. Groups named A, B
                            // and C give "A,B,C". A single group gives just its name, without
                            // calling Aggregate.
                            config.UserGroupsNames = groupsByConfigId[config.Id].Select(x => x.g.Name).Aggregate((name1, name2) => string.Format("{0},{1}", name1, name2));
                        }
                        else if (searchConfigUserGroups.Count == 1)
                        {
                            config.UserGroupsNames = groupsByConfigId[config.Id].First().g.Name;
                        }
                    }
                    else if (usersByConfigId.ContainsKey(config.Id))
                    {
                        var searchConfigUsers = usersByConfigId[config.Id].Select(i => i.cu).ToList();
                        config.Users = searchConfigUsers;
                        if (searchConfigUsers.Count > 1)
                        {
                            // Login names are used, not display names, and joined the same way, so
                            // users x and y give "x,y".
                            config.UsersNames = usersByConfigId[config.Id].Select(i => i.u.LoginName).Aggregate((name1, name2) => string.Format("{0},{1}", name1, name2));
                        }
                        else if (searchConfigUsers.Count == 1)
                        {
                            config.UsersNames = usersByConfigId[config.Id].First().u.LoginName;
                        }
                    }
                    else if (orgUnitsByConfigId.ContainsKey(config.Id))
                    {
                        var searchConfigOrgUnits = orgUnitsByConfigId[config.Id].Select(i => i.cou).ToList();
                        config.OrgUnits = searchConfigOrgUnits;
                        if (searchConfigOrgUnits.Count > 1)
                        {
                            // The org-unit names are joined the same way as group and user names.
                            config.OrgUnitsNames = orgUnitsByConfigId[config.Id].Select(i => i.ou.Name).Aggregate((name1, name2) => string.Format("{0},{1}", name1, name2));
                        }
                        else if (searchConfigOrgUnits.Count == 1)
                        {
                            config.OrgUnitsNames = orgUnitsByConfigId[config.Id].First().ou.Name;
                        }
                    }
                }

                //ak je zvoleny dany doft
                if (cfgKind != ATConfigVO.CfgKind.ALL && configs != null)
                {
                    // ALL keeps every config. TmCfg keeps territory-manager configs of any type.
                    // UsrCfg keeps only non-territory-manager configs whose Type equals cfgType
                    // exactly.
                    if (cfgKind == ATConfigVO.CfgKind.TmCfg)
                        configs = configs.Where(cfg => cfg.IsTmConfig).ToList();
                    else if (cfgKind == ATConfigVO.CfgKind.UsrCfg)
                        configs = configs.Where(cfg => !cfg.IsTmConfig && cfg.Type == cfgType).ToList();
                }

                return configs;
            }
            catch (Exception e)
            {
                // Any failure above, including one from the data layer, reaches the caller as a
                // BusinessException that keeps the original message and inner exception.
                throw new BusinessException(e.Message, e);
            }


        }

        /// <summary>
        /// Call this method to retrieve data for ATConfigVO, that is visible on detail
        /// </summary>
        /// <param name="pConfigId"></param>
        /// <param name="pApplyRPEData"></param>
        public ATConfigVO GetConfigForDetail(Guid pConfigId, bool pApplyRPEData)
        {
            try
            {
                // The core config is loaded fully by id here, unlike the list method's load
                // without data.
                var vo = new SearchConfigVO(pConfigId);
                new SearchConfigBO(vo).Load(null, true, null);
                // Each assignment lookup is given a fresh SearchConfigVO carrying only the id. The
                // lookups need nothing else from the loaded VO.
                vo.OrgUnits = new SearchConfigOrgUnitBO().findByConfig(new SearchConfigVO(pConfigId));
                vo.Users = new SearchConfigUserBO().findByConfig(new SearchConfigVO(pConfigId));
                vo.UserGroups = new SearchConfigUserGroupBO().findByConfig(new SearchConfigVO(pConfigId));

                // The fields on the factory's result are filled from the config, as
                // TerritoryManagerHelper.parseConfig does. That parsing runs only when the factory
                // returns an object.
                var atSearchConfigVO = TerritoryManagerFactory.CreateATConfigVO(vo);
                if (atSearchConfigVO != null)
                {
                    TerritoryManagerHelper.parseConfig(atSearchConfigVO);
                }
                else
                {
                    // If the factory returns null, an empty ATConfigVO carrying only the requested
                    // id is returned. Callers therefore never get null from this method.
                    atSearchConfigVO = new ATConfigVO(pConfigId);
                }

                if (pApplyRPEData)
                {
                    // Pending request changes replace the whole item, so this must run after
                    // parsing, or parsed values would overwrite the changes.
                    atSearchConfigVO = RequestObjectContainer.ApplyChangesToItem(atSearchConfigVO);
                }

                if (atSearchConfigVO.Type != null)
                {
                    // Localisation overrides are looked up by the config's Type. A config with no
                    // type gets none.
                    atSearchConfigVO.ItemsLocalisation = LoadConfigOverrides(atSearchConfigVO.Type);
                }
                return atSearchConfigVO;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Reads the module setting named after the config type with "_OVERRIDE" appended, such as
        /// T_OVERRIDE for type T. It returns one LocalisationVO per list/item node whose first
        /// attribute holds three quoted bracket keys. A missing setting or one with null data gives
        /// an empty list rather than an error.
        /// </summary>
        private static List<LocalisationVO> LoadConfigOverrides(string type)
        {
            string moduleSettingKey = type + "_OVERRIDE";
            var ms = ModuleSettingsBO.Instance.GetModuleSettings(moduleSettingKey, true, true);
            var doc = new XmlDocument();
            if (ms?.Data == null)
            {
                return new List<LocalisationVO>();
            }
            doc.Load(new System.IO.StringReader(ms.Data));
            // The XPath is relative to the document element, so only item elements under a list
            // child of the root are read.
            var nodes = doc.DocumentElement.SelectNodes($"list/item");
            var list = new List<LocalisationVO>();
            foreach (XmlNode node in nodes)
            {
                List<string> replacedKey = null;
                // The key is always read from the node's first attribute, whatever that attribute
                // is called. Single-quoted keys are tried first, and double quotes are used only
                // when no bracket segment has a single quote.
                if (node.Attributes[0].Value.Split('[').ToList().Any(x => x.Contains("'")))
                {
                    // Take the value items['G']['F']['en']. Splitting on '[' gives items, 'G'],
                    // 'F'] and 'en']. Each quoted segment split on the quote gives an empty
                    // string, G and ] in turn, and index 1 picks G. The result is G, F, en.
                    replacedKey = node.Attributes[0].Value.Split('[').ToList().Where(x => x.Contains("'")).Select(y => y.Split('\'').ToList().Where(x => !x.Contains("'")).ToList()).Select(z => z[1]).ToList();
                }
                else if (node.Attributes[0].Value.Split('[').ToList().Any(x => x.Contains("\"")))
                {
                    // The same extraction with double quotes. A segment with only one quote
                    // character would have no index 1 after the split.
                    replacedKey = node.Attributes[0].Value.Split('[').ToList().Where(x => x.Contains("\"")).Select(y => y.Split('"').ToList().Where(x => !x.Contains("\"")).ToList()).Select(z => z[1]).ToList();
                }

                // Only exactly three keys are accepted, read as group, field and language in that
                // order. Items with fewer or more keys are skipped silently.
                if (replacedKey?.Count == 3)
                {
                    list.Add(new LocalisationVO()
                    {
                        ModuleSettingsKey = moduleSettingKey,
                        ParentElement = "list",
                        GroupKey = replacedKey[0],
                        FieldKey = replacedKey[1],
                        Language = replacedKey[2],
                        Value = node.Attributes["value"].Value
                    });

                }
            }
            return list;

        }

        /// <summary>
        /// Builds a throwaway search config for the given type, with English captions and the
        /// lookup lists that type needs, and returns its field groups. Nothing is saved. Each case
        /// passes the arguments that config kind reads, in the positions CreateNewConfig expects,
        /// and leaves the rest null.
        /// </summary>
        private List<FieldGroupVO> GetFieldsForSearchConfig(string type)
        {
            var configKey = SearchConfigVO.mapStrToConfigKey(type);
            SearchConfigVO sc;

            switch (configKey)
            {
                case SearchConfigVO.ConfigKey.TERRITORIES:
                    // State types here and in the cases below are sorted by SortNo before they are
                    // passed. People profile items are included, so the generated groups follow
                    // that order.
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        null, null, null, null, null, null,
                        DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List.OrderBy(s => s.SortNo).ToList(),
                        null, UserProfileItemBO.ListByType(UserProfileGroupTypeVO.GroupTypeEnum.PEOPLE), false);
                    break;

                case SearchConfigVO.ConfigKey.Contract:
                // Both contract keys build the config with no extra lists.
                case SearchConfigVO.ConfigKey.CONTRACTS_2:
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, false);
                    break;

                case SearchConfigVO.ConfigKey.CONTRACTS_TYPES:
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        null, null, DistributorSL.Instance.List, null, null, null,
                        null, null, null, false);
                    break;

                case SearchConfigVO.ConfigKey.CONTRACTS_STATES:
                case SearchConfigVO.ConfigKey.EXPENSES:
                    // The same cost-centre ArrayList is passed in two argument positions. The two
                    // keys above share the contract fields and contract state types.
                    var types = new System.Collections.ArrayList(TelsaVio.Core.Objects.StaticLists.CostCenterSL.Instance.List);
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", COFieldSL.Instance.List,
                        DramerexTypeSL<CoStateTypeVO>.Instance.List.OrderBy(s => s.SortNo).ToList(), types, types, null,
                        null, null, null, null, null, null, null, null, null, false);
                    break;

                // Both expense keys use the activity state types in the same position.
                case SearchConfigVO.ConfigKey.EXPENSES_3:                    
                case SearchConfigVO.ConfigKey.EXPENSES_2:
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        DramerexTypeSL<ActivityStateTypeVO>.Instance.List.OrderBy(s => s.SortNo).ToList(), null, null,
                        null, null, null, null, null, null, false);
                    break;

                case SearchConfigVO.ConfigKey.TransferOrder:
                    var toCfg = new TransferOrdersModuleSetting();
                    // The transfer-order module setting must be loaded before it is passed in,
                    // since CreateNewConfig receives the object itself.
                    new ModuleSettingBO(toCfg).ensureLoaded();
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null,
                        DramerexTypeSL<TOtemplateInstanceStateTypeVO>.Instance.List.OrderBy(s => s.SortNo).ToList(), null, toCfg,
                        null, null, null, UserProfileItemBO.ListByType(UserProfileGroupTypeVO.GroupTypeEnum.SALESGROUPS),
                        null, null, null, false);
                    break;

                case SearchConfigVO.ConfigKey.GrossToNet:
                    // The G2N column mapping comes from the G2N service resolved through the
                    // locator. Each discount-type key is swapped for its type VO, so
                    // CreateNewConfig gets a map from type object to column number.
                    var g2nDiscountTypeMapping =
                        Locator.Get<IG2NLocal>("G2NLocal")
                            .GetG2NModuleSettings()
                            .DiscountType_G2NColumnMapping
                            .ToDictionary<KeyValuePair<string, int>, CoreTypeVO, int>(
                                x => DramerexTypeSL<G2NDiscountTypeVO>.Instance.GetItemByKey(x.Key),
                                x => x.Value);

                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        null, null, null, g2nDiscountTypeMapping, null,
                        UserProfileItemBO.ListByType(UserProfileGroupTypeVO.GroupTypeEnum.SALESGROUPS), null, null, null, false);
                    break;

                case SearchConfigVO.ConfigKey.SalesData:
                    sc = SearchConfigBO.CreateNewConfig(configKey, null, "en", null, null, null, null, null,
                        null, null, null, null, null,
                        UserProfileItemBO.ListByType(UserProfileGroupTypeVO.GroupTypeEnum.SALESGROUPS), null, null, null, false);
                    break;

                default:
                    // An unmapped type ends here. Public callers turn this into a
                    // BusinessException.
                    throw new ArgumentOutOfRangeException("type", type, "Unknown config type");
            }

            // Only the groups of the temporary config are used. Each one becomes a FieldGroupVO.
            return sc.Groups.Select(FieldGroupVO.Create).ToList();
        }

        /// <summary>
        /// Call this method to retrieve list of available fields
        /// </summary>
        /// <param name="pType"></param>
        public List<FieldGroupVO> GetFields(string pType)
        {
            try
            {
                // Known config keys get generated fields. Any other type is treated as the key of
                // a module setting, whose XML data holds the field definitions.
                if (ATConfigVO.KnownCfgKeys.IsKnownCfgKey(pType))
                {
                    return GetFieldsForSearchConfig(pType);
                }
                // Both flags are false here, unlike the override lookup, which passes true for
                // both.
                var ms = ModuleSettingsBO.Instance.GetModuleSettings(pType, false, false);
                return TerritoryManagerHelper.parseFields(ms.Data, pType);
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Follows the same path as GetFields: known keys go to the temporary search config and
        /// others to module-setting parsing, with failures wrapped the same way.
        /// </summary>
        public List<FieldGroupVO> GetFieldsWithWinConfigs(string type)
        {
            try
            {
                if (ATConfigVO.KnownCfgKeys.IsKnownCfgKey(type))
                {
                    return GetFieldsForSearchConfig(type);
                }
                var ms = ModuleSettingsBO.Instance.GetModuleSettings(type, false, false);
                return TerritoryManagerHelper.parseFields(ms.Data, type);
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Builds one fixed "CUSTOM_FIELDS" group from contract fields. Each field key is "CO_"
        /// plus the id's text in upper case, and the display name serves as both caption and
        /// description.
        /// </summary>
        private FieldGroupVO GetFieldGroupFromCOFields(List<CoFieldVO> fields)
        {
            FieldGroupVO group = new FieldGroupVO
            {
                Caption = "Custom fields",
                Description = "Custom fields",
                Key = "CUSTOM_FIELDS"
            };
            foreach (CoFieldVO field in fields)
            {
                FieldVO itemField = new FieldVO
                {
                    Description = field.DisplayName,
                    Key = "CO_" + field.Id.ToString().ToUpper(),
                    Caption = field.DisplayName,
                    GroupName = group.Caption
                };
                group.Fields.Add(itemField);
            }
            return group;
        }
        /// <summary>
        /// Same pattern for contract states, with the "COSTATE_" prefix. Each element of the
        /// ArrayList is cast to CoStateTypeVO, so any other element type throws.
        /// </summary>
        private FieldGroupVO GetFieldGroupFromCoStates(ArrayList states)
        {
            FieldGroupVO group = new FieldGroupVO
            {
                Caption = "Status of Contracts",
                Description = "Status of Contracts",
                Key = "CONTRACT_STATES"
            };
            foreach (CoStateTypeVO state in states)
            {
                FieldVO itemField = new FieldVO
                {
                    Description = state.DisplayName,
                    Key = "COSTATE_" + state.Id.ToString().ToUpper(),
                    Caption = state.DisplayName,
                    GroupName = group.Caption
                };
                group.Fields.Add(itemField);
            }
            return group;
        }
        /// <summary>
        /// Same pattern for cost centres, with the "CC_" prefix.
        /// </summary>
        private FieldGroupVO GetFieldGroupFromCostCenters(List<TelsaVio.Core.Values.Finance.CostCenterVO> ccList)
        {
            FieldGroupVO group = new FieldGroupVO
            {
                Caption = "Cost Centers",
                Description = "Cost Centers",
                Key = "COST_CENTERS"
            };
            foreach (TelsaVio.Core.Values.Finance.CostCenterVO cc in ccList)
            {
                FieldVO itemField = new FieldVO
                {
                    Description = cc.DisplayName,
                    Key = "CC_" + cc.Id.ToString().ToUpper(),
                    Caption = cc.DisplayName,
                    GroupName = group.Caption
                };
                group.Fields.Add(itemField);
            }
            return group;
        }
        /// <summary>
        /// Field keys here come from list position, not from the type's id. With three types the
        /// keys are DISCOUNT_1_0690 to DISCOUNT_3_0690, so reordering the list changes which type
        /// each key names.
        /// </summary>
        private FieldGroupVO GetFieldGroupFromG2N(ArrayList types)
        {
            FieldGroupVO group = new FieldGroupVO
            {
                Caption = "G2N Types",
                Description = "G2N Types",
                Key = "G2NTypesGroup"
            };
            for (int i = 0; i < types.Count; i++)
            {
                FieldVO itemField = new FieldVO();
                G2NDiscountTypeVO g2nTypeVo = (G2NDiscountTypeVO)types[i];
                itemField.Description = g2nTypeVo.DisplayName;
                // The index is shifted by one, so keys start at 1.
                itemField.Key = $"DISCOUNT_{i + 1}_0690";
                itemField.Caption = g2nTypeVo.DisplayName;
                itemField.GroupName = group.Caption;

                group.Fields.Add(itemField);
            }

            // Two fixed fields are always added after the per-type fields, whatever the number of
            // types, including zero.
            FieldVO additionalTotalField = new FieldVO();
            additionalTotalField.Description = "G2N Total";
            additionalTotalField.Caption = "G2N Total";
            additionalTotalField.Key = "DISCOUNT_TOTAL_0690";
            additionalTotalField.GroupName = group.Caption;

            group.Fields.Add(additionalTotalField);

            FieldVO netSalesTotalField = new FieldVO();
            netSalesTotalField.Description = "Net Sales";
            netSalesTotalField.Caption = "Net Sales";
            netSalesTotalField.Key = "NET_SALES_TOTAL_0690";
            netSalesTotalField.GroupName = group.Caption;

            group.Fields.Add(netSalesTotalField);

            return group;
        }
        /// <summary>
        /// Period keys use TypeKey as it stands, with no upper-casing, prefixed with "PERIOD_".
        /// </summary>
        private FieldGroupVO GetFieldGroupFromPeriods(ArrayList periods)
        {
            FieldGroupVO group = new FieldGroupVO
            {
                Caption = "Periods",
                Description = "Periods",
                Key = "PeriodTypesGroup"
            };
            foreach (PeriodTypeVO periodType in periods)
            {
                FieldVO itemField = new FieldVO
                {
                    Description = periodType.DisplayName,
                    Key = "PERIOD_" + periodType.TypeKey,
                    Caption = periodType.DisplayName,
                    GroupName = group.Caption
                };
                group.Fields.Add(itemField);
            }
            return group;
        }
        /// <summary>
        /// Call this method to retrieve list of available ClientInfo fields
        /// </summary>
        public List<ClientInfoFieldVO> GetClientInfoFields()
        {
            try
            {
                // Returns a fixed list of six client-info fields, in this order, all in the
                // "Client Info" group. Keys are the stable identifiers; captions are for display.
                var result = new List<ClientInfoFieldVO>();

                var lastVisitField = new ClientInfoFieldVO
                {
                    Caption = "Last Visit",
                    Description = "Date of the last visit",
                    GroupName = "Client Info",
                    Key = "LASTVISIT"
                };
                result.Add(lastVisitField);

                var daysSinceLastVisit = new ClientInfoFieldVO
                {
                    Caption = "Days Since Last Visit",
                    Description = "Days since last visit",
                    GroupName = "Client Info",
                    Key = "SINCE_LAST_VISIT"
                };
                result.Add(daysSinceLastVisit);                

                var frequencyField = new ClientInfoFieldVO
                {
                    Caption = "Frequency",
                    Description = "Visit frequency",
                    GroupName = "Client Info",
                    Key = "FREQUENCY"
                };
                result.Add(frequencyField);

                var tgOwner = new ClientInfoFieldVO
                {
                    Caption = "Target Group Owner",
                    Description = "Target Group Owner",
                    GroupName = "Client Info",
                    Key = "TG_OWNER"
                };

                result.Add(tgOwner);

                var activeGroupField = new ClientInfoFieldVO
                {
                    Caption = "Active",
                    Description = "Active address",
                    GroupName = "Client Info",
                    Key = "ACTIVE_0011"
                };
                result.Add(activeGroupField);

                var chainNameGroupField = new ClientInfoFieldVO
                {
                    Caption = "Chain Parent (only institution)",
                    Description = "Chain Parent",
                    GroupName = "Client Info",
                    Key = "CHAIN_NAME"
                };
                result.Add(chainNameGroupField);


                return result;
            }
            catch(Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve fields for distributor
        /// </summary>
        public List<DistributorItemFieldVO> GetDistributorFields()
        {
            try
            {
                // The two flags are passed through to the sales-data listing unchanged. A null
                // result is returned as null, not as an empty list.
                var sdDistibutors = SalesData.SalesDataBO.Instance.ListDistributors(true, false);
                if (sdDistibutors == null)
                    return null;

                return
                    sdDistibutors.Select(
                            distributor =>
                                new DistributorItemFieldVO
                                {
                                    Key = string.Format("{0}{1}", "DC_", distributor.Id.ToString().ToUpper()),
                                    Caption = distributor.Name,
                                    Description = distributor.Name
                                }).ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve fields for cycle plan
        /// </summary>
        public List<CyclePlanItemFieldVO> GetCyclePlanFields()
        {
            try
            {
                // Each cycle-plan entry's key becomes the field key, and its value becomes both
                // caption and description.
                return
                    SearchConfigBO.CyclePlanItems.Select(
                            cpi =>
                                new CyclePlanItemFieldVO
                                {
                                    Key = cpi.Key,
                                    Caption = cpi.Value,
                                    Description = cpi.Value
                                }).ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve list of cost centers
        /// </summary>
        public List<CostCenterVO> listCCs()
        {
            try
            {
                // Cost centres are listed as of the current moment, so results can change with the
                // time of the call.
                return CostCenterBO.Instance.CostCenterList(true, DateTime.Now);
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve list of contract types
        /// </summary>
        public List<COTypeVO> listContractTypes()
        {
            try
            {
                return ContractBO.Instance.ListCOTypes(true, false, false);
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve list of expense types
        /// </summary>
        public List<ExpenseTypeVO> listExpenseTypes()
        {
            try
            {
                return ExpenseDiaryBO.Instance.ListExpenseTypes(true, false, false);
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve list of periods for target groups
        /// </summary>
        public List<PeriodVO> GetPeriods(bool pIncludeNullOption)
        {
            try
            {
                // Target-group periods are converted one by one, keeping the order PeriodBO
                // returns.
                var periods = new List<PeriodVO>();
                foreach (welvolor.dalnetix.Core.Values.PeriodVO period in PeriodBO.listForTargetGroups())
                {
                    var atPeriod = TerritoryManagerFactory.CreateATPeriodVO(period);
                    periods.Add(atPeriod);
                }

                if (pIncludeNullOption)
                {
                    // The "None" option has Guid.Empty as its id and spans the full DateTime
                    // range, so a date check accepts it.
                    var nullOption = new PeriodVO
                    {
                        Id = Guid.Empty,
                        Name = "None",
                        DateFrom = DateTime.MinValue,
                        DateTo = DateTime.MaxValue
                    };
                    // Inserted at index 0, so the null option always comes first.
                    periods.Insert(0, nullOption);
                }

                return periods;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Call this method to retrieve list of available profiles
        /// </summary>
        public List<DFFieldGroupVO> ListProfiles(string configType)
        {
            try
            {
                // Profiles are read from now on with no end date.
                var dateFrom = DateTime.Now;
                DateTime? dateTo = null;

                var groups = new List<DFGroupVO>();
                // An unlisted config type adds no groups, so the method returns an empty list
                // rather than failing. Planner types draw on both people and institution profiles.
                switch (configType)
                {
                    case "CFG_PERSON":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForPeople(dateFrom, dateTo));
                        break;
                    case "CFG_INSTIT":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                    case "CFG_PLANNER":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForPeople(dateFrom, dateTo));
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                    case "CFG_SALESDATA":
                        groups.AddRange(ProfilesEditorBO.Instance.GetAnalyticalProfiles(dateFrom, dateTo));
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                    case "CFG_TRANSFERORDERS":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                    case "CFG_HP_PLANNER":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForPeople(dateFrom, dateTo));
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                    case "CFG_GROSSTONET":
                        groups.AddRange(ProfilesEditorBO.Instance.GetProfilesForInstitutions(dateFrom, dateTo));
                        break;
                }

                // Items are flattened out of all the trees and deduplicated by Id, keeping the
                // first one seen. This matters where one profile is fetched twice, as for the
                // planner types.
                var items = DFGroupVO.GetItemsFromHierarchy(groups).GroupBy(i => i.Id).Select(g => g.First()).ToList();

                // Groups are flattened and deduplicated by Id the same way.
                groups = DFGroupVO.GetGroupsFromHierarchy(groups).GroupBy(g => g.Id).Select(g => g.First()).ToList();

                // The hierarchy is rebuilt from the deduplicated flat lists, so each group and
                // item appears once in the tree.
                groups = DFGroupVO.Hierarchize(groups, items);

                //sort group and child groups and items and child items
                DFGroupVO.SortHierarchy(groups, DFGroupVO.NameComparison, DFItemVO.NameComparison);

                // Sorting happens before conversion, so the returned field groups keep the sorted
                // order.
                return groups.Select(DFFieldGroupVO.Create).ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<AggregateFunctionVO> ListAggregateFunctions()
        {
            try
            {
                // Each key is the enum member's name as text, such as "avg" or "sum", paired with
                // its display label.
                return new List<AggregateFunctionVO>
                {
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.avg.ToString(),"Average"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.sum.ToString(), "Sum"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.max.ToString(), "Maximum"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.min.ToString(), "Minimum"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.concatenate.ToString(), "Display All"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.newest.ToString(), "Newest"),
                    new AggregateFunctionVO(ExtendedContractItemVO.Aggregates.oldest.ToString(), "Oldest")
                };
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<ATConfigItemTypeVO> ListConfigItemTypes()
        {
            try
            {
                // A fixed list of nine item types with English labels, in this order.
                return new List<ATConfigItemTypeVO>
                {
                    new(ATConfigItemVO.ItemType.Calculated, "Calculated field"),
                    new(ATConfigItemVO.ItemType.Contract, "Contract field"),
                    new(ATConfigItemVO.ItemType.ExtendedContract, "Extended contract field"),
                    new(ATConfigItemVO.ItemType.ContractType, "Contract type field"),
                    new(ATConfigItemVO.ItemType.ContractState, "Contract state field"),
                    new(ATConfigItemVO.ItemType.ExpenseDiary, "Expense diary field"),
                    new(ATConfigItemVO.ItemType.SalesData, "Sales data field"),
                    new(ATConfigItemVO.ItemType.Frequency, "Frequency field"),
                    new(ATConfigItemVO.ItemType.TransferOrder, "Transfer order field")
                };
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<TypeVO> GetSearchConfigTypes(bool applyRpe)
        {
            // Only module settings whose key contains "CFG_" somewhere and does not contain
            // "_OVERRIDE" count as administrable. This keeps the override settings read by
            // LoadConfigOverrides out of the list. The lookup is used only to test membership.
            var administrableConfigTypes = welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.ModuleSettingVO, welvolor.dalnetix.Data.Sql.ModuleSettingDO>.List()
                .Where(ms => ms.Key.Contains("CFG_") && !ms.Key.Contains("_OVERRIDE"))
                .ToLookup(ms => ms.Key);

            // Unlike most public methods here, this one has no try block, so errors reach the
            // caller unwrapped.
            var types = CoreData.CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.SearchConfigType, Guid.Empty, applyRpe);

            // A search-config type is returned only when a module setting with exactly its key
            // exists.
            return types.Where(sc => administrableConfigTypes.Contains(sc.Key)).ToList();
        }
        /// <summary>
        /// List all configs this user is subject to
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="applyChanges"></param>
        /// <returns></returns>
        public List<ATConfigVO> GetConfigsForUser(Guid userId, DateTime? from = null, DateTime? to = null, bool applyChanges = true)
        {
            // An unknown user gives an empty list, not an error.
            var configs = new List<ATConfigVO>();
            var user = UsrManagerBO.Instance.GetUserForDetail(userId, applyChanges, true);
            if (user == null)
                return configs;

            // Without dates, the window runs from now to one hundred years ahead.
            DateTime pDateFrom = from.HasValue ? from.Value : DateTime.Now;
            DateTime pDateTo = to.HasValue ? to.Value : DateTime.Now.AddYears(100);

            // Deactivated configs are hidden, and Guid.Empty is passed as the org unit.
            configs = SearchConfigBO.listWithoutData(pDateFrom, pDateTo, true, Guid.Empty)
                                .Select(TerritoryManagerFactory.CreateATConfigVO).ToList();

            var configOrgUnits = SearchConfigOrgUnitBO.List().Select(TerritoryManagerFactory.CreateATConfigOrgUnitVO).ApplyChanges(applyChanges).ToList();
            var configUsers = SearchConfigUserBO.List().Select(TerritoryManagerFactory.CreateATConfigUserVO).ApplyChanges(applyChanges).ToList();
            var configGroups = SearchConfigUserGroupBO.List().Select(TerritoryManagerFactory.CreateATConfigGroupVO).ApplyChanges(applyChanges).ToList();

            // Only the user's own direct assignments are kept.
            configUsers = configUsers.Where(assignment => assignment.UserId == userId).ToList();

            // The user's org-unit memberships are found through the person, not the user, so the
            // user must have a PersonId.
            var beOrgUnits = OrgStructManager.OrgUnitBO.Instance.GetOrgUnitAssignments(applyChanges).Where(bou => bou.PersonId == user.PersonId.Value).ToList();

            // An org-unit assignment counts when the person belongs to that org unit.
            configOrgUnits = configOrgUnits.Where(assignment => beOrgUnits.Any(bou => bou.OrgUnit.Id == assignment.OrgUnitId)).ToList();

            // Groups include direct memberships and those gained through org unit and person type.
            // Group assignments are kept for any of them.
            var groups = GetUserGroups(user, beOrgUnits, applyChanges);
            configGroups = configGroups.Where(cg => groups.Any(g => g.Id == cg.GroupId)).ToList();

            // A config is returned if any of the three assignment kinds matches. Unlike the list
            // view, all kinds are checked, not just the first one present.
            configs = configs.Where(cfg => configUsers.Any(cu => cu.SearchConfigId == cfg.Id) ||
                                           configOrgUnits.Any(cou => cou.ConfigId == cfg.Id) ||
                                           configGroups.Any(cg => cg.SearchConfigId == cfg.Id)).ToList();

            return configs;
        }
        /// <summary>
        /// Merge all group relations on user level and from persontype-orgunit combination in single list of groups the user belongs to
        /// </summary>
        private List<ATGroupVO> GetUserGroups(User2VO user, List<BEOrgUnitVO> beOrgUnits, bool applyChanges = true)
        {
            // Both the user and its Person are needed, because the person type takes part in
            // matching. Null org-unit assignments are rejected too.
            if (user?.Person == null)
                throw new ArgumentException("user and person cannot be null");
            if (beOrgUnits == null)
                throw new ArgumentException("beOrgUnits cannot be null");

            // A null relation list from GroupBO is treated as empty.
            var groupUserRelations = welvolor.dalnetix.Core.Objects.GroupBO.ListUserRelationsAll()?.Select(RoleManagementFactory.CreateUserAssignmentVO).ApplyChanges(applyChanges).ToList() ?? new List<UserAssignmentVO>();
            var groupOrgUnitRelations = welvolor.dalnetix.Core.Objects.GroupBO.ListOrgUnitPersonTypeRelationsAll()?.Select(RoleManagementFactory.CreateOUTypeAssignmentVO).ApplyChanges(applyChanges).ToList() ?? new List<OUTypeAssignmentVO>();

            // An org unit and person type relation grants its group when each side is Guid.Empty,
            // which acts as a wildcard, or matches. Person type matches the user's person type;
            // org unit matches one of the person's org units. Union merges these with direct
            // groups and drops repeats by the group objects' equality.
            return groupUserRelations.Where(ugr => ugr.User.Id == user.Id).Select(ug => ug.Group)
                .Union(groupOrgUnitRelations
                    .Where( otg => (otg.PersonType.Id == Guid.Empty || otg.PersonType.Id == user.Person.TypeId) && (otg.OrgUnit.Id == Guid.Empty || beOrgUnits.Any(bou => bou.OrgUnit.Id == otg.OrgUnit.Id)))
                    .Select(otg => otg.Group))
                .ToList();

        }

        /// <summary>
        /// Returns max priority in the group of config affecting this config
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="applyChanges"></param>
        /// <returns></returns>
        public int GetMaxPriority(ATConfigVO cfg, bool applyChanges = true)
        {
            // Returns the priority cfg should take so that it ranks above every other config of
            // the same kind and type that reaches at least one of the same users. The Users,
            // UserGroups and OrgUnits lists on cfg are read with Any, so none of them may be null.
            if (cfg == null)
                throw new ArgumentNullException(nameof(cfg));

            var cfgUsers = cfg.Users;
            var cfgGroups = cfg.UserGroups;
            var cfgOrgUnits = cfg.OrgUnits;

            var userGroups = (welvolor.dalnetix.Core.Objects.GroupBO.ListUserRelationsAll()?.Select(ugr => RoleManagementFactory.CreateUserAssignmentVO(ugr)).ApplyChanges(applyChanges) ?? new List<UserAssignmentVO>()).ToList();
            // The relations are narrowed to those whose group is assigned to cfg, and relations
            // without a group are dropped. This lets the later checks read otg.Group safely.
            var orgUnitPersonTypeRelations = (welvolor.dalnetix.Core.Objects.GroupBO.ListOrgUnitPersonTypeRelationsAll()?.Select(_relation => RoleManagementFactory.CreateOUTypeAssignmentVO(_relation)).ApplyChanges(applyChanges) ?? new List<OUTypeAssignmentVO>()).Where(otg => otg.Group != null && cfgGroups.Any(g => g.GroupId == otg.Group.Id)).ToList();

            var users = UsrManagerBO.Instance.ListUsers(applyChanges, true);
            var beOrgUnits = OrgUnitBO.ListAssignments().Select(_orgUnitAssignment => UsrManagerFactory.CreateBeOrgUnit(_orgUnitAssignment)).ApplyChanges(applyChanges).ToList();

            // A user is in scope for cfg when directly assigned, or when their person belongs to
            // an assigned org unit. A user is also in scope when an assigned group reaches them,
            // through a wildcard-aware org unit and person type relation or through a direct group
            // membership.
            var userSet = users.Where(u => cfgUsers.Any(cu => cu.UserId == u.Id) ||
                                                        cfgOrgUnits.Any(cou => beOrgUnits.Any(bou => bou.OrgUnit.Id == cou.OrgUnitId && bou.PersonId == u.Person.Id)) ||
                                                        cfgGroups.Any(cg => orgUnitPersonTypeRelations.Any(otg => otg.Group.Id == cg.GroupId
                                                                                                                && (otg.PersonType.Id == Guid.Empty || otg.PersonType.Id == u.Person.TypeId)
                                                                                                                && (otg.OrgUnit.Id == Guid.Empty || beOrgUnits.Any(bou => bou.PersonId == u.Person.Id && bou.OrgUnit.Id == otg.OrgUnit.Id))
                                                                                                            ) ||
                                                                                                            userGroups.Any(ug => ug.Group.Id == cg.GroupId && ug.User.Id == u.Id)
                                                                                           )
                                                  ).ToList();

            // GetAffectedConfigs can yield one config many times. Distinct is applied first, and
            // since only the maximum is taken, repeats do not change the result. With no
            // prioritised configs the maximum is -1.
            var maxPriority = GetAffectedConfigs(userSet, cfg, orgUnitPersonTypeRelations, userGroups, beOrgUnits)
                              .Where(config => config.Priority.HasValue)
                              .Distinct()
                              .Select(config => config.Priority.Value)
                              .DefaultIfEmpty(-1)
                              .Max();

            // Take affected priorities 2 and 5, so the maximum is 5. A cfg with no priority or
            // priority 3 gets 6, while a cfg with priority 7 keeps 7. With none affected, a cfg
            // with no priority gets 0. The list can include cfg itself once it is stored.
            return !cfg.Priority.HasValue || cfg.Priority.Value < maxPriority ? maxPriority + 1 : cfg.Priority.Value;
        }

        /// <summary>
        /// Returns list of configs affected by specified user(s)
        /// </summary>
        /// <param name="cfg"></param>
        /// <returns></returns>
        private IEnumerable<ATConfigVO> GetAffectedConfigs(IEnumerable<User2VO> users, ATConfigVO cfg,
            IList<OUTypeAssignmentVO> orgUnitPersonTypeRelations, IList<UserAssignmentVO> userGroups,
            IList<BEOrgUnitVO> beOrgUnits)
        {
            //get configs of same kind as original config where same users, groups or org units are configured
            foreach (var config in GetConfigsForList(DateTime.Now, DateTime.Now.AddYears(100), true, Guid.Empty, true,
                cfg.IsTmConfig ? ATConfigVO.CfgKind.TmCfg : ATConfigVO.CfgKind.UsrCfg, cfg.Type))
            {
                // GetConfigsForList filters UsrCfg by type but not TmCfg, so this check keeps
                // territory-manager configs of other types out.
                if (config.Type != cfg.Type)
                {
                    continue;
                }
                foreach (var cfgUser in config.Users)
                {
                    foreach (var u in users)
                    {
                        // A config is yielded once per matching user assignment, so the same
                        // config can come out many times. This method is an iterator and does no
                        // work until enumerated.
                        if (u.Id == cfgUser.UserId) yield return config;
                    }
                }

                foreach (var cfgOrgUnit in config.OrgUnits)
                {
                    foreach (var beOrgUnit in beOrgUnits)
                    {
                        if (cfgOrgUnit.OrgUnitId == beOrgUnit.OrgUnit.Id)
                        {
                            foreach (var u in users)
                            {
                                // Org-unit assignments match through the person, by the user's
                                // PersonId against the membership's PersonId.
                                if (u.PersonId == beOrgUnit.PersonId) yield return config;
                            }
                        }
                    }
                }

                foreach (var cfgUserGroup in config.UserGroups)
                {
                    foreach (var userGroup in userGroups)
                    {
                        // Only group memberships for this config's group are considered, and the
                        // user loop runs only for those.
                        if (cfgUserGroup.GroupId != userGroup.Group.Id)
                            continue;

                        foreach (var u in users)
                        {
                            if (u.Id == userGroup.User.Id) yield return config;
                        }
                    }

                    foreach (var otg in orgUnitPersonTypeRelations)
                    {
                        if (otg.Group.Id == cfgUserGroup.GroupId)
                        {
                            foreach (var u in users)
                            {
                                // Found becomes true when any membership in the passed list is for
                                // this relation's org unit, whichever person holds it.
                                bool found = false;
                                foreach (var bou in beOrgUnits)
                                {
                                    if (otg.OrgUnit.Id != bou.OrgUnit.Id) continue;
                                    found = true;
                                }

                                // A user is skipped only when nothing was found and the relation
                                // has a person type that differs from the user's. In every other
                                // case the config is yielded.
                                if (!found && otg.PersonType != null && otg.PersonType.Id != u.PersonTypeId) continue;
                                yield return config;
                            }
                        }
                    }
                }
            }
        }
    }
}
