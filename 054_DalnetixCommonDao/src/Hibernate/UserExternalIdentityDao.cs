/*
 * Maps an external identity, a provider plus that provider's id, to a local user and records new
 * mappings.
 */
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserExternalIdentityDao : HibernateDao<UserExternalIdentity>, IUserExternalIdentityDao
    {
        [Transaction(ReadOnly = true)]
        public User GetUserByExternalIdentity(string provider, string externalId)
        {
            // Only active links are searched, and when none match, the null-conditional gives null
            // instead of throwing.
            var link = GetActive()
                .FirstOrDefault(x => x.Provider == provider && x.ExternalId == externalId);

            return link?.User;
        }

        [Transaction()]
        public UserExternalIdentity Link(User user, string provider, string externalId, string upn, string tenantId)
        {
            // An active link with the same provider and external id is returned unchanged, even if
            // it points at another user or holds a different upn or tenant. Repeated calls
            // therefore store one link, and the lookup and Save share one transaction.
            var existing = GetActive()
                .FirstOrDefault(x => x.Provider == provider && x.ExternalId == externalId);

            if (existing != null)
            {
                return existing;
            }

            var link = new UserExternalIdentity
            {
                User = user,
                Provider = provider,
                ExternalId = externalId,
                Upn = upn,
                TenantId = tenantId
            };

            return Save(link);
        }
    }
}
