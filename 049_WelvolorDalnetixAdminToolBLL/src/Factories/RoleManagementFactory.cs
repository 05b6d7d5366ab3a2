/*
 * Static methods turn core value objects for roles, role definitions, groups, users, assignments
 * and data-owner settings into the admin tool's view objects. Each method returns null when its
 * source, or a reference it requires, is null; otherwise it copies ids and names into a new
 * object. The role on a group assignment, and the group on user and OU-type assignments, carry
 * only their id. CreateATRoleVO is the only method here that calls another, passing its definition
 * through CreateATRoleDefinitionVO. No state is kept between calls.
 */
using System;
using dalnetix.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
	public class RoleManagementFactory
	{
		public static ATRoleVO CreateATRoleVO(welvolor.dalnetix.Core.Values.RoleVO role)
		{
			if (role == null)
			{
				return null;
			}

			// A null description becomes an empty string. The definition goes through
			// CreateATRoleDefinitionVO, so Definition is null when the role has none.
			var result = new ATRoleVO(role.Id);
			result.Name = role.Name;
			result.Description = role.Description;
			if (result.Description == null)
			{
				result.Description = string.Empty;
			}
			result.Definition = CreateATRoleDefinitionVO(role.Definition);

			return result;
		}

		public static GroupAssignmentVO CreateGroupAssignmentVO(welvolor.dalnetix.Core.Values.GroupRoleVO groupRole)
		{
			// A missing group means no assignment is produced. A missing role still yields an
			// assignment, with Role left unset.
			if (groupRole == null || groupRole.Group == null)
			{
				return null;
			}

			var result = new GroupAssignmentVO(groupRole.Id);
			result.DateValidFrom = groupRole.ValidFrom;
			result.DateValidTo = groupRole.ValidTo;
			result.Group = new ATGroupVO(groupRole.Group.Id);
			result.Group.Name = groupRole.Group.Name;
			if (groupRole.Role != null)
			{
				// The role is built from its id alone, without name or definition.
				result.Role = new ATRoleVO(groupRole.Role.Id);
			}

			return result;
		}

        public static ATGroupVO CreateATGroupVO(welvolor.dalnetix.Core.Values.GroupVO group)
        {
            if (group == null)
            {
                return null;
            }

            var result = new ATGroupVO(group.Id);
            result.Name = group.Name;
            result.ClientCanSee = group.ClientCanSee;
            return result;
        }

        public static UserAssignmentVO CreateUserAssignmentVO(welvolor.dalnetix.Core.Values.UserGroupRelationVO userGroupRel)
        {
            if (userGroupRel == null || userGroupRel.User == null)
            {
                return null;
            }

            var result = new UserAssignmentVO(userGroupRel.Id);
            result.User = new ATUserVO(userGroupRel.User.Id);
			// Name stays unset when the user has no person, but LoginName is copied either way.
			if (userGroupRel.User.Person != null)
			{
				result.User.Name = userGroupRel.User.Person.SortName;
			}

            result.User.LoginName = userGroupRel.User.LoginName;
            if (userGroupRel.Group != null)
            {
                result.Group = new ATGroupVO(userGroupRel.Group.Id);
            }
            return result;
        }

		public static OUTypeAssignmentVO CreateOUTypeAssignmentVO(welvolor.dalnetix.Core.Values.OrgUnitPersonTypeGroupRelationVO ouPersTypeRel)
		{
			if (ouPersTypeRel == null)
			{
				return null;
			}

			var result = new OUTypeAssignmentVO(ouPersTypeRel.Id);
			// A null org unit or person type is not left null. It becomes an object with
			// Guid.Empty and the name "All", so a returned assignment always has both set.
			if(ouPersTypeRel.OrgUnit != null)
			{
				result.OrgUnit = new ATOrgUnitVO(ouPersTypeRel.OrgUnit.Id);
				result.OrgUnit.Name = ouPersTypeRel.OrgUnit.OrgUnitName;
			} 
			else
			{
				result.OrgUnit = new ATOrgUnitVO(System.Guid.Empty);
				result.OrgUnit.Name = "All";
			}
			if (ouPersTypeRel.PersonType != null)
			{
				result.PersonType = new Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO(ouPersTypeRel.PersonType.Id);
				result.PersonType.Name = ouPersTypeRel.PersonType.TypeName;
			}
			else
			{
				result.PersonType = new Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO(System.Guid.Empty);
				result.PersonType.Name = "All";
			}
			if (ouPersTypeRel.Group != null)
			{
				result.Group = new ATGroupVO(ouPersTypeRel.Group.Id);
			}

			return result;
		}

		public static ATUserVO CreateATUserVO(TelsaVio.Core.Values.UserVO user)
		{
			if (user == null)
			{
				return null;
			}

			var result = new ATUserVO();
			result.Id = user.Id;
			// Name starts as the user name and is replaced by the person's sort name when a person
			// exists. PersonId is set only in that case, and TypeName only when the person also
			// has a type.
			result.Name = user.UserName;
			if (user.Person != null)
			{
				result.Name = user.Person.SortName;
				result.PersonId = user.Person.Id;
				if(user.Person.Type != null)
				{
					result.TypeName = user.Person.Type.TypeName;
				}
			}
			result.LoginName = user.LoginName;


			return result;
		}

		public static ATRoleDefinitionVO CreateATRoleDefinitionVO(welvolor.dalnetix.Core.Values.RoleDefinitionVO roleDef)
		{
			if (roleDef == null)
			{
				return null;
			}

			var result = new ATRoleDefinitionVO(roleDef.Id);
			result.Name = roleDef.Name;
			result.Description = roleDef.Description;
			// Same rule as for roles: a null description is stored as an empty string.
			if (result.Description == null)
			{
				result.Description = string.Empty;
			}
			// Action, application and section are copied in their string forms.
			result.Action = roleDef.ActionTypeString;
			result.Application = roleDef.ApplicationTypeString;
			result.Section = roleDef.SectionTypeString;

			return result;
		}

		public static DataOwnersVO CreateATDataOwnersVO(welvolor.dalnetix.Core.Values.DataOwnersVO dataOwners)
		{
			// A record without a role gives null. A missing group only leaves UserGroupId unset.
			if (dataOwners == null || dataOwners.Role == null)
			{
				return null;
			}

			var result = new DataOwnersVO(dataOwners.Id);
			result.RoleId = dataOwners.Role.Id;
			if(dataOwners.Group != null)
			{
				result.UserGroupId = dataOwners.Group.Id;
			}
			// Access values are copied one to one under shorter names, for example Access_OnlyMy
			// to My and Access_SameGeoUnitAndUserType to MyRegionAndType.
			result.All = dataOwners.Access_All;
			result.My = dataOwners.Access_OnlyMy;
			result.MyRegionAndType = dataOwners.Access_SameGeoUnitAndUserType;
			result.Subord = dataOwners.Access_Subordinate;
			result.Supervisor = dataOwners.Access_Supervisor;
			result.IAmReferenced = dataOwners.IAmReferenced;
			result.Access_samegeounits = dataOwners.Access_SameGeoUnit;
			result.AccessDeactivated = dataOwners.Access_Deactivated;
            result.ManagerLine1 = dataOwners.ManagerLine1;
			return result;
		}
	}
}
