/*
 * Password history contract; FindByUser(user) passes a take of 5 when the caller omits the count.
 */
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPasswordHistoryDao : IDao<PasswordHistory>
	{
		IList<PasswordHistory> FindByUser(User user, int take=5);
	}
}
