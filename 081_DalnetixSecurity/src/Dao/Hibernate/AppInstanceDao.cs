/*
 * Looks up one active app instance by device tag and bundle id with an NHibernate criteria query,
 * in a read-only transaction set by the Spring attribute.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Security.Dao.Hibernate
{
    // Domain here is Dalnetix.Security.Domain, not the nearer Dalnetix.Security.Dao.Domain.
    using Domain = Dalnetix.Security.Domain;

    public class AppInstanceDao : HibernateDao<Domain.AppInstance>, Contract.IAppInstanceDao
    {
        [ Transaction(ReadOnly = true)]
        public Domain.AppInstance Find(string fp, string appid)
        {
              IList<Domain.AppInstance> list = null;
              ICriteria criteria = DoGetSession(true).CreateCriteria< Domain.AppInstance >();
              // Only rows whose Flag is Active are searched.
              criteria.Add(  Restrictions.Eq( "Flag", ObjectState.Active ) );
            
                 criteria.Add( Restrictions.Eq("BundleId",appid));
                 criteria.Add( Restrictions.Eq("DeviceTag",fp));
            
              // Several matching rows are not an error: the first one in the result list is
              // returned, in whatever order the database gives them. No match returns null.
              list = criteria.List< Domain.AppInstance >();
              if(list.Count>0) return list[0];
              return null;
        }
    }
}
