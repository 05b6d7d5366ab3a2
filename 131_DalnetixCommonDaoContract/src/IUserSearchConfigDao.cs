/*
 * User search config contract with DeleteAll for one search config id.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserSearchConfigDao : IDao<UserSearchConfig>
	{
		void DeleteAll(Guid searchconfig);
	}
}
