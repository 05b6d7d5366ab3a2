/*
 * Data access for TokenAuditHeader, taking every operation from the HibernateDao base without
 * adding any of its own.
 */
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Audit.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Audit.Dao.Hibernate
{
    public class TokenAuditHeaderDao : HibernateDao<TokenAuditHeader>, ITokenAuditHeaderDao
    { }
}
