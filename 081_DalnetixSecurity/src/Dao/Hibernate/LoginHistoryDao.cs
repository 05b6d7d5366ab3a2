/*
 * Finds the active UserAppInstance that links a given user to a given app instance, in a read-only
 * transaction, even though the DAO's own entity type is LoginHistory.
 */
using System;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Security.Dao.Hibernate
{
    // Domain here is Dalnetix.Security.Domain, not the nearer Dalnetix.Security.Dao.Domain.
    using Domain = Dalnetix.Security.Domain;

    public class LoginHistoryDao : HibernateDao< Domain.LoginHistory>, Contract.ILoginHistoryDao
    {
        [ Transaction(ReadOnly = true)]
        public Domain.UserAppInstance Find(Guid appinstace, Guid userid)
        {
              ICriteria criteria = DoGetSession(true).CreateCriteria< Domain.UserAppInstance >();
              criteria.Add(  Restrictions.Eq( "Flag", ObjectState.Active ) );
            
                 criteria.Add( Restrictions.Eq("UserId",userid));
                 // "AppInstance.Id" compares the foreign key column directly, so no join is added.
                 criteria.Add( Restrictions.Eq("AppInstance.Id",appinstace));
            
              // UniqueResult returns null when no row matches and throws when more than one row
              // matches.
              return criteria.UniqueResult < Domain.UserAppInstance >( );
        }
    }
}
