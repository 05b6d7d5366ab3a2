/*
 * Wraps a single RoleVO for loading and saving through the RoleDO singleton, and offers static
 * role queries that need no instance. Instance members act on the held Values: ensureLoaded
 * decides whether a lookup is needed, find and Save pass Values to RoleDO, and ListUsers,
 * ListGroups and ListGroupRelations use it as the filter. Static members cover group assignment,
 * role listings, data-ownership checks and reading the application instance from configuration.
 * Each data method returns RoleDO's result unchanged.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class RoleBO : IBusinessObject
    {
        /// <summary>
        /// Set by the parameterless constructor, so it is non-null unless a caller assigns null;
        /// every instance method reads it directly.
        /// </summary>
        public RoleVO Values { get; set; }

		/// <summary>
		/// Exposes the same RoleVO through the IBusinessObject interface and always reflects the
		/// current Values, including later reassignments.
		/// </summary>
		public IValueObject ValuesVO { get { return Values; } }
        public RoleBO()
        {
            this.Values = new RoleVO();
        }

        /// <summary>
        /// Returns false for a new role without touching the database, and true at once when
        /// already loaded. Otherwise it returns the result of find. Example: with IsNew false and
        /// IsLoaded false, one RoleDO lookup runs; with IsLoaded true, none runs.
        /// </summary>
        public bool ensureLoaded()
        {
            if(this.Values.IsNew)
            {
                return false;
            }
            return (this.Values.IsLoaded || find());
        }

        public bool find()
        {
            return RoleDO.Instance.find(this.Values);
        }


        #region  - static methods -

        /// <summary>
        /// Both group methods are static and take the relation object plus the user passed along as
        /// the one making the change; they return nothing.
        /// </summary>
        public static void AddGroup(GroupRoleVO groupRole, UserVO changeUser)
        {
            RoleDO.Instance.AddGroup(groupRole, changeUser);
        }

        public static void RemoveGroup(GroupRoleVO groupRole, UserVO changeUser)
        {
            RoleDO.Instance.RemoveGroup(groupRole, changeUser);
        }

        public static List<RoleVO> List()
        {
            return RoleDO.Instance.List();
        }

        /// <summary>
        /// Lists relations across all roles; the instance ListGroupRelations further down restricts
        /// the same RoleDO call to the held role.
        /// </summary>
        public static List<GroupRoleVO> ListGroupRelationsAll()
        {
            return RoleDO.Instance.ListGroupRelations();
        }

        public static List<RoleVO> ListFiltered(ApplicationType pApp, SectionType pSec, ActionType pAct, ApplicationInstanceType pInst)
        {
            return RoleDO.Instance.ListFiltered(pApp, pSec, pAct, pInst);
        }

        public static List<RoleVO> ListForUser(UserVO user)
        {
            return RoleDO.Instance.ListForUser(user);
        }

        /// <summary>
        /// Same query as the six-argument overload, with AdditionalApplicationKey passed as null.
        /// </summary>
        public static List<RoleVO> ListForUser(UserVO user, string ApplicationType, string SectionType, string ActionType, string ApplicationInstanceType)
        {
            return RoleDO.Instance.ListForUser(user, ApplicationType, SectionType, ActionType, ApplicationInstanceType, null);
        }

        public static List<RoleVO> ListForUser(UserVO user, string ApplicationType, string SectionType, string ActionType, string ApplicationInstanceType, string AdditionalApplicationKey)
        {
            return RoleDO.Instance.ListForUser(user, ApplicationType, SectionType, ActionType, ApplicationInstanceType, AdditionalApplicationKey);
        }

        public static List<RoleVO> ListForGroup(GroupVO group)
        {
            return RoleDO.Instance.ListForGroup(group);
        }

        #endregion - static methods -


        /// <summary>
        /// Persists the held Values and passes changeUser along; the bool is RoleDO's result.
        /// </summary>
        public bool Save(UserVO changeUser)
        {
            return RoleDO.Instance.Save(this.Values, changeUser);
        }

        public List<UserVO> ListUsers()
        {
            return RoleDO.Instance.ListUsers(this.Values);
        }

        public List<GroupVO> ListGroups()
        {
            return RoleDO.Instance.ListGroups(this.Values);
        }

        public List<GroupRoleVO> ListGroupRelations()
        {
            return RoleDO.Instance.ListGroupRelations(this.Values);
        }

        /// <summary>
        /// Reads the "application-instance" app setting; a missing, empty or unparsable value all
        /// yield ApplicationInstanceType.Other rather than an exception.
        /// </summary>
        public static ApplicationInstanceType GetApplicationInstance()
        {
            string str = Seltevan.Common.Utils.ApplicationHelper.getAppConfigSetting("application-instance", null);
            if (string.IsNullOrEmpty(str))
            {
                return ApplicationInstanceType.Other;
            }

            try
            {
                // Enum.Parse here is case-sensitive and also accepts numeric strings, so a digit
                // string yields that numeric value even if no named member has it.
                return (ApplicationInstanceType)Enum.Parse(typeof(ApplicationInstanceType), str);
            }
            catch
            {
                return ApplicationInstanceType.Other;
            }
        }


        /// <summary>
        /// Passes null as the referenced user; the four-argument overloads take one, for either a
        /// RoleDefinitionVO or a RoleVO.
        /// </summary>
        public static bool IsUserADataOwnerForRole(RoleDefinitionVO pRole, UserVO pUserOwner, UserVO pUserWatcher)
        {
            return RoleDO.Instance.IsUserADataOwnerForRole(pRole, pUserOwner, pUserWatcher, null);
        }

        public static bool IsUserADataOwnerForRole(RoleDefinitionVO pRole, UserVO pUserOwner, UserVO pUserWatcher, UserVO pReferencedUser)
        {
            return RoleDO.Instance.IsUserADataOwnerForRole(pRole, pUserOwner, pUserWatcher, pReferencedUser);
        }

        public static bool IsUserADataOwnerForRole(RoleVO pRole, UserVO pUserOwner, UserVO pUserWatcher, UserVO pReferencedUser)
        {
            return RoleDO.Instance.IsUserADataOwnerForRole(pRole, pUserOwner, pUserWatcher, pReferencedUser);
        }
    }
}
