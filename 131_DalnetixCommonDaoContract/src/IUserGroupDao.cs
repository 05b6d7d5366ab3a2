/*
 * User group contract listing memberships by user or group id, and Group entries by name.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserGroupDao : IDao<UserGroup>
	{
		IList<UserGroup> GetGroups(Guid userid);
		IList<UserGroup> GetGroupsByGroupId(Guid grpid);
		IList<Group> GetGroupByName(string groupName);
	}
}
