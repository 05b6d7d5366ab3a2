/*
 * User tag contract listing the tags of one user id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserTagDao : IDao<UserTag>
	{
		IList<UserTag> GetUserTags(Guid userId);
	}
}
