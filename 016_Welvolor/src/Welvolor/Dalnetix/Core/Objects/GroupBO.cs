/*
 * Wraps a GroupVO and routes membership changes and relation queries to the GroupDO singleton.
 * Instance methods act on whichever group Values holds, and the static methods query across all
 * groups, by user or by group id.
 */
using System;
using System.Collections.Generic;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects {
	public class GroupBO : IBusinessObject {
        #region Public variables
		public GroupVO Values { get; set; }

		public IValueObject ValuesVO {
			get { return Values; }
		}
		#endregion

		public GroupBO() {
			Values = new GroupVO();
		}

        /// <summary>
        /// Returns exactly what GroupDO.find reports for Values.
        /// </summary>
        public bool find() {
			if(GroupDO.Instance.find(Values)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Links user to the group held in Values, and changeUser is passed through with it; the
		/// remove methods take the same arguments in the same roles.
		/// </summary>
		public void AddUser(UserVO user, UserVO changeUser) {
           GroupDO.Instance.AddUser(user, Values, changeUser);
		}

        //Pridani Orgx+Ptype vazby
		public void AddOrgUnitAndPersonType(OrgUnitVO orgUnit, PersonTypeVO personType, UserVO changeUser) {
            GroupDO.Instance.AddOrgUnitAndPersonType(orgUnit, personType, Values, changeUser);
		}

		public void RemoveUser(UserVO user, UserVO changeUser) {
			GroupDO.Instance.RemoveUser(user, Values, changeUser);
		}

        //Odebrani Orgx+Ptype vazby
		public void RemoveOrgUnitAndPersonType(OrgUnitVO orgUnit, PersonTypeVO personType, UserVO changeUser) {
            GroupDO.Instance.RemoveOrgUnitAndPersonType(orgUnit, personType, Values, changeUser);
		}

        
		public static List<GroupVO> List() {
			return GroupDO.Instance.List();
		}


        /**
         * Vyhledani skupiny podle uzivatele z nej
         */
        public static List<GroupVO> ListForUser(UserVO user) {
            return GroupDO.Instance.ListForUser(user);
        }


        /// <summary>
        /// Limited to the group in Values, while ListUserRelationsAll calls the parameterless
        /// overload instead.
        /// </summary>
        public List<UserGroupRelationVO> ListUserRelations() {
            return GroupDO.Instance.ListUserRelations(Values);
        }

        public static List<UserGroupRelationVO> ListUserRelationsAll() {
            return GroupDO.Instance.ListUserRelations();
        }

        /// <summary>
        /// Follows the same split as the user relations: this overload passes Values, and the
        /// static All variant passes nothing.
        /// </summary>
        public List<OrgUnitPersonTypeGroupRelationVO> ListOrgUnitPersonTypeRelations() {
            return GroupDO.Instance.ListOrgUnitPersonTypeRelations(Values);
        }

        public static List<OrgUnitPersonTypeGroupRelationVO> ListOrgUnitPersonTypeRelationsAll() {
            return GroupDO.Instance.ListOrgUnitPersonTypeRelations();
        }
        /**
         * najde seznamy emailu ve skupine
         */
        public static List<string> ListEmailsInGroup(Guid groupid)
        {
            return GroupDO.Instance.ListEmailsInGroup(groupid);
        }
    }
}
