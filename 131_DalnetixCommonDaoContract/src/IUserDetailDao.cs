/*
 * User detail contract listing details for one user id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserDetailDao : IDao<UserDetail>
	{
		IList<UserDetail> FindByUser(Guid userid);
	}
}
