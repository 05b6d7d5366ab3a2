/*
 * Gathers admin-tool lookup data from the core business objects and converts each core record
 * through the common factory into an admin-tool value object. The lookups cover org units, roles
 * with their definitions, periods, users with their org units, institutions, persons and filter
 * years. It also passes on maintenance actions: reloading static lists, publishing a cache
 * invalidation, checking scripts, existence and currency lookups, and a per-user flag update.
 * Every public method rewraps any exception as a BusinessException with the same message, so
 * callers catch one type. ListRoles is the only method that calls another in this class: it
 * fetches detailed definitions through ListRoleDefinitionsWithDetails after request changes are
 * applied.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using Welvolor.Dalnetix.AdminTool.DAL;
using TelsaVio.Core.Objects;
using System.Linq;
using System.Data;
using System.Data.Common;
using Dalnetix.TOrder.Service.Contract;
using TelsaVio.Core.Values;
using System.Net.NetworkInformation;
using TelsaVio.Data.Sql;


namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class ATCommonBO : BaseBO
    {
        private static ATCommonBO _instance = null;
        /// <summary>
        /// Creates the single instance on first read and returns it afterwards; the constructor is
        /// private, so this property is the only way to get an instance.
        /// </summary>
        public static ATCommonBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ATCommonBO();
                } 
                return _instance;
            }
        }

        private ATCommonBO()
        {
        }

        #region OrgUnits

        /// <summary>
        /// Converts the warehouse org units from the core layer and keeps those whose converted
        /// Type equals pType, or every unit when pType is All. With pAddEmptyItem, a placeholder
        /// with Guid.Empty and the name All leads the list, so three matching units give four
        /// entries.
        /// </summary>
        public List<ATOrgUnitVO> ListOrgUnits(bool pAddEmptyItem, ATOrgUnitVO.OUType pType)
        {
            try
            {
                List<TelsaVio.Core.Values.OrgUnitVO> orgUnitsDB = new List<TelsaVio.Core.Values.OrgUnitVO>();
                // The core result is first copied into a local list; the conversion loop below
                // then walks that copy.
                foreach (TelsaVio.Core.Values.OrgUnitVO oUnit in OrgUnitBO.getList(TelsaVio.Core.Values.OrgUnitVO.OrgUnitType.orgUnitWarehouse))
                {
                    orgUnitsDB.Add(oUnit);
                }

                List<ATOrgUnitVO> orgUnits = new List<ATOrgUnitVO>();
                foreach (TelsaVio.Core.Values.OrgUnitVO i in orgUnitsDB)
                {
                    ATOrgUnitVO orgUnit = Factories.ATCommonFactory.CreateATOrgUnitVO(i);
                    // The filter checks the Type produced by the factory, not a field of the core
                    // record.
                    if (pType == ATOrgUnitVO.OUType.All || orgUnit.Type == pType)
                    {
                        orgUnits.Add(orgUnit);
                    }
                    
                }

                if (pAddEmptyItem)
                {
                    ATOrgUnitVO listEmpty = new ATOrgUnitVO();
                    listEmpty.Id = Guid.Empty;
                    listEmpty.Name = "All";
                    // Inserting at index 0 keeps the placeholder ahead of the real units.
                    orgUnits.Insert(0, listEmpty);
                }

                return orgUnits;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public DataSet GetOrgUnitTree()
        {
            try
            {
                // Returns the core data set unchanged, and that data set includes deactivated
                // units.
                return OrgUnitBO.getOrgUnitTreeWithDeactivated();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion
        #region Role and roleDefinition

        /// <summary>
        /// Resolves section and action names to core enum values, lists matching roles, merges
        /// pending request changes into that list, and then swaps each role's definition for its
        /// detailed version.
        /// </summary>
        public List<ATRoleVO> ListRoles(string pSec, string action = null)
        {
            try
            {
                welvolor.dalnetix.Core.Values.SectionType section = welvolor.dalnetix.Core.Values.SectionType.All;
                try
                {
                    // The parse ignores letter case. A null or unknown section name throws here,
                    // the exception is swallowed, and the section filter stays All.
                    section = (welvolor.dalnetix.Core.Values.SectionType)Enum.Parse(typeof(welvolor.dalnetix.Core.Values.SectionType), pSec, true);
                }
                catch (Exception)
                { }

                welvolor.dalnetix.Core.Values.ActionType actionType = welvolor.dalnetix.Core.Values.ActionType.All;
                try
                {
                    // A null or empty action skips the parse and keeps All; an unknown action name
                    // is swallowed the same way.
                    if (!string.IsNullOrEmpty(action))
                    {
                        actionType = (welvolor.dalnetix.Core.Values.ActionType)Enum.Parse(typeof(welvolor.dalnetix.Core.Values.ActionType), action, true);
                    }
                }
                catch (Exception)
                { }

                // The application and the instance type are fixed to the admin tool and the
                // server; only the section and the action vary per call.
                List<welvolor.dalnetix.Core.Values.RoleVO> listDB = welvolor.dalnetix.Core.Objects.RoleBO.ListFiltered(
                    welvolor.dalnetix.Core.Values.ApplicationType.AdminTool,
                    section,
                    actionType,
                    welvolor.dalnetix.Core.Values.ApplicationInstanceType.Server);
                // A null core result becomes an empty list, so the loop below and the
                // request-change merge always receive a list.
                if (listDB == null)
                {
                    listDB = new List<welvolor.dalnetix.Core.Values.RoleVO>();
                }

                List<ATRoleVO> list = new List<ATRoleVO>();

                foreach (welvolor.dalnetix.Core.Values.RoleVO i in listDB)
                {
                    ATRoleVO role = Factories.ATCommonFactory.CreateATRoleVO(i);
                    list.Add(role);
                }

                //apply changes
                list = RequestObjectContainer.ApplyChangesToList<ATRoleVO>(list);

                //assign role defs to roles
                List<ATRoleDefinitionVO> definitions = ListRoleDefinitionsWithDetails();
                if (list != null)
                {
                    foreach (ATRoleVO role in list)
                    {
                        // Each role takes the detailed definition whose Id matches its current
                        // one; when none matches, Find returns null and Definition becomes null.
                        role.Definition = definitions.Find(vo => vo.Id == role.Definition?.Id);
                    }
                }

                return list;

            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts every detailed core role definition; a null core list yields an empty list
        /// rather than null.
        /// </summary>
        public List<ATRoleDefinitionVO> ListRoleDefinitionsWithDetails()
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.RoleDefinitionVO> list = welvolor.dalnetix.Core.Objects.RoleDefinitionBO.ListWithDetails();
                List<ATRoleDefinitionVO> roleDefs = new List<ATRoleDefinitionVO>();
                if (list != null)
                {
                    foreach (welvolor.dalnetix.Core.Values.RoleDefinitionVO i in list)
                    {
                        ATRoleDefinitionVO roleDef = Factories.ATCommonFactory.CreateATRoleDefinitionVO(i);
                        roleDefs.Add(roleDef);
                    }
                }

                return roleDefs;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region Periods
        /// <summary>
        /// Converts the core periods that the core layer returns for the given dates; a null core
        /// result yields an empty list.
        /// </summary>
        public List<ATPeriodVO> ListPeriods(DateTime pDateFrom, DateTime pDateTo)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.PeriodVO> listDB = welvolor.dalnetix.Core.Objects.PeriodBO.listPeriodsForDateRange(pDateFrom, pDateTo);

                List<ATPeriodVO> periods = new List<ATPeriodVO>();
                if (listDB != null)
                {
                    foreach (welvolor.dalnetix.Core.Values.PeriodVO i in listDB)
                    {
                        ATPeriodVO period = Factories.ATCommonFactory.CreateATPeriodVO(i);
                        periods.Add(period);
                    }
                }

                return periods;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        #endregion

        #region Other

        public void RefreshStaticLists()
        {
            try
            {
                // Delegates to the core refresher's reloadAll and passes null as its argument.
                welvolor.dalnetix.Core.Objects.StaticLists.StaticListRefresher.reloadAll(null);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void RefreshMobileCache()
        {
            try
            {
                // Resolves the message bus registered under the key BusManager and publishes one
                // invalidate-cache message whose CacheKey is null. A failure to resolve the bus or
                // to publish surfaces as a BusinessException.
                global::Dalnetix.Core.ServiceLocator.Locator.Get<PRIVONOR.Core.Messaging.IMessageBusManager>("BusManager").Bus.Publish(
                    new global::Dalnetix.Core.Server.InvalidateCacheMessage { CacheKey = null });
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public string GetExportsFolder()
        {
            try
            {
                // Reads the EXPORT_FOLDER system value; a missing entry gives an empty string
                // instead of null.
                TelsaVio.Core.Values.SystemInfoVO.ValuesData value = TelsaVio.Core.Objects.SystemInfoBO.findValue("EXPORT_FOLDER");
                return value == null ? string.Empty : value.Value;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Rows that share a user Id are merged. The first row's user is kept, and each later row
        /// only adds its org unit. A user who appears in rows for units A and B therefore comes
        /// back once, holding both units. An empty pPersonTypeKey keeps users of every person type.
        /// </summary>
        public List<ATUserVO> GetUsers(string pPersonTypeKey)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.BEOrgUnitUserVO> usersDB = OrgUnitBO.listUsersWithOrgUnits();

                List<ATUserVO> users = new List<ATUserVO>();
                foreach (welvolor.dalnetix.Core.Values.BEOrgUnitUserVO i in usersDB)
                {
                    // Compares against the person type key of the row's user; this needs User,
                    // Person and Type to be set on every row read.
                    if (String.IsNullOrEmpty(pPersonTypeKey) || i.User.Person.Type.TypeKey == pPersonTypeKey)
                    {
                        ATUserVO user = Factories.ATCommonFactory.CreateATUserVO(i);
                        ATOrgUnitVO orgUnit = Factories.ATCommonFactory.CreateATOrgUnitVO(i.OrgUnit);
                        // A null converted org unit is not added to a newly seen user.
                        if(orgUnit!=null)
                            user.OrgUnits.Add(orgUnit);

                        // The search is by Id, because the user object was just built from this
                        // row and is never the same reference as an earlier one.
                        if (users.Exists(u => u.Id == user.Id))
                        {
                            users.Find(u => u.Id == user.Id).OrgUnits.Add(orgUnit);
                        }
                        else
                            users.Add(user);
                    }
                }

                return users;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<ATInstitutionVO> ListInstitutions()
        {
            try
            {
                // Projects each institution, loaded with its addresses, through the factory into a
                // new list.
                return TelsaVio.Core.Objects.InstitutionBO.ListWithAddresses().Select(Factories.ATCommonFactory.CreateATInstitutionVO).ToList();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts every core person into the admin-tool person type, keeping the order of the
        /// core list.
        /// </summary>
        public List<VO.UsrManager.PersonVO> ListPersons()
        {
            try
            {
                var list = TelsaVio.Core.Objects.PersonBO.List();
                List<VO.UsrManager.PersonVO> data = new List<VO.UsrManager.PersonVO>();
                foreach(var item in list)
                {
                    data.Add(Factories.ATCommonFactory.CreateATPersonVO(item));
                }
                return data;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public bool CheckScript(string pScript, string[] requiredColumns = null)
        {
            try
            {
                // Returns the core audit check's verdict on the script, optionally against
                // required column names.
                return welvolor.dalnetix.Core.Objects.AuditBO.CheckScript(pScript, requiredColumns);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public ScriptResult CheckScriptWResult(string pScript, string[] requiredColumns)
        {
 	        try
            {
                // Copies the data-layer result's flag and message into the admin-tool ScriptResult
                // type.
                welvolor.dalnetix.Data.Sql.AuditDO.ScriptResult sr = welvolor.dalnetix.Core.Objects.AuditBO.CheckScriptWResult(pScript, requiredColumns);
                return new ScriptResult(sr.IsOk, sr.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the year choices from the fixed start year up to next year, newest first. If the
        /// current year is Y, the list begins Y+1, Y, and runs down to the start year.
        /// </summary>
        public List<int> getYearsForFilter()
        {
            try
            {
                List<int> items = new List<int>();
                int fromYear = 2009;
                // The bound is read again on every pass, so the loop always ends one year after
                // the current one.
                while (fromYear <= DateTime.Today.Year + 1)
                {
                    items.Add(fromYear++);
                }
                // The loop adds years in ascending order; reversing puts the newest year first.
                items.Reverse();

                return items;

            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public bool IsInDB(Guid pId)
        {
            try
            {
                // Delegates the existence check for the Guid to the shared data object.
                return TelsaVio.Data.Sql.BaseDO.Instance.IsInDB(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public string GetPrimaryCurrency(DateTime pDate)
        {
            try
            {
                // Returns only the Code of the primary currency that the core layer finds for
                // pDate.
                return TelsaVio.Core.Objects.Finance.CurrencyBO.getPrimaryCurrencyForDate(pDate).Code;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void SetHideFavoriteWarning(int? userId, bool value)
        {
            try
            {
                // The user is loaded first because the update needs its login. An unknown id
                // throws an ArgumentException, which the catch below rewraps as a
                // BusinessException with the message User not found.
                VO.UserVO user = UserBO.Instance.FindById(userId);
                if (user == null)
                    throw new ArgumentException("User not found");

                DAL.UserDO.Instance.SetHideFavoriteWarning(userId, value, user.Login);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        #endregion
    }
}
