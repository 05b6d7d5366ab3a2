/*
 * Links a User to a provider and external id, with upn and tenant id, and finds the User by
 * provider and external id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUserExternalIdentityDao : IDao<UserExternalIdentity>
	{
		User GetUserByExternalIdentity(string provider, string externalId);
		UserExternalIdentity Link(User user, string provider, string externalId, string upn, string tenantId);
	}
}
