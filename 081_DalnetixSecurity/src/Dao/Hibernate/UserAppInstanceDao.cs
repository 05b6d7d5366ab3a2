/*
 * Looks up the active link between a user and an app instance, either by the instance's Guid or by
 * its bundle id. Each lookup runs a criteria query in a read-only transaction and expects at most
 * one row.
 */
using System;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Security.Dao.Hibernate
{
    // Domain here is Dalnetix.Security.Domain, not the nearer Dalnetix.Security.Dao.Domain.
    using Domain = Dalnetix.Security.Domain;

    public class UserAppInstanceDao : HibernateDao< Domain.UserAppInstance>, Contract.IUserAppInstanceDao
    {
        [ Transaction(ReadOnly = true)]
        public Domain.UserAppInstance Find(Guid appinstace, Guid userid)
        {
              ICriteria criteria = DoGetSession(true).CreateCriteria< Domain.UserAppInstance >();
              criteria.Add(  Restrictions.Eq( "Flag", ObjectState.Active ) );
            
                 criteria.Add( Restrictions.Eq("UserId",userid));
                 // Filtering on "AppInstance.Id" reads the foreign key on this table without
                 // joining T9110.
                 criteria.Add( Restrictions.Eq("AppInstance.Id",appinstace));
            
              return criteria.UniqueResult < Domain.UserAppInstance >( );
        }
        
        [ Transaction(ReadOnly = true)]
        public Domain.UserAppInstance Find(string appid, Guid userid)
        {
              ICriteria criteria = DoGetSession(true).CreateCriteria< Domain.UserAppInstance >();
              criteria.Add(  Restrictions.Eq( "Flag", ObjectState.Active ) );
            
                 criteria.Add( Restrictions.Eq("UserId",userid));
                 // A sub-criteria joins AppInstance, because BundleId lives on that table and not
                 // on this one.
                 criteria.CreateCriteria( "AppInstance" ).Add( Restrictions.Where< Domain.AppInstance >(x=>x.BundleId==appid) );
                 // Only this overload also needs Enabled above zero, so a disabled link yields
                 // null here but is still returned by the Guid overload.
                 criteria.Add(Restrictions.Gt("Enabled",0));
            
              // Null on no match. An exception if several enabled active links share the user and
              // bundle id.
              return criteria.UniqueResult < Domain.UserAppInstance >( );
        }
    }
}
