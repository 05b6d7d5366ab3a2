/*
 * User data access contract with lookups by login, email, person, personal number and group, role
 * and group listings, data owner queries, and counts.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserDao : IDao<User>
	{
		IList<User> GetUser(string login);
		IList<User> GetUserByEmail(string email);
		IList<RoleDetail> GetRoles(Guid user);
		IList<UserRoleList> GetUsersForRole(Guid role);
		IList<Group> GetGroups(Guid user);

		/// <summary>
		/// GetDataOwners takes the role definition either as a Guid or as a string; referencedid is
		/// optional in all three data owner queries.
		/// </summary>
		IList<DataOwner> GetDataOwners(Guid roledefid, Guid ownerid, Guid watcherid, Guid? referencedid = null);
		IList<DataOwner> GetDataOwnersByRoleInstance(Guid roleid, Guid ownerid, Guid watcherid, Guid? referencedid = null);
		IList<DataOwner> GetDataOwners(string roledef, Guid ownerid, Guid watcherid, Guid? referencedid = null);
		IList<User> GetUsersForRoleFromDataOwners(IList<RoleDto> roles, Guid watchedId);

		/// <summary>
		/// Every argument after personTypeId defaults to null, so paging, sorting, the person type
		/// list and the birth date are optional.
		/// </summary>
		PagedDataDto<User> GetUsersByParameters(Guid? userId, Guid? parishId, string search, Guid? addressTypeId, Guid? personTypeId, PagingInfoDto paging = null, SortingInfoDto sorting = null, List<string> personTypesList = null, DateTime? birthDate = null);

		IList<User> GetUsers(string groupName);

		IList<User> GetUsers(Guid groupId);
		int GetUserCount();

		User GetUserByPersonId(Guid personId);

		IList<User> GetUsersByPersonType(Guid? personTypeId = null);

		int GetCount();

		/// <summary>
		/// Personal number (Osobné čislo) is financial specific
		/// </summary>
		User GetUserByPersonalNo(string personalNo);
	}
}
