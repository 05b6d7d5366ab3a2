/*
 * Reads Distributor records through NHibernate criteria queries and one named query, each inside a
 * read-only transaction. Most lookups keep only rows whose Flag is Active, while GetValidTender
 * filters by tender dates alone.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using NHibernate.Linq;
using Dalnetix.TOrder.Dao.Contract.Domain;

#endregion

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class DistributorDao : HibernateDao<Distributor>, IDistributorDao
    {
        [Transaction(ReadOnly = true)]
        public IList<Distributor> FindByType(List<System.Guid> types)
        {
            // Keeps active distributors whose type id is in types, plus those with no type at all,
            // so untyped distributors are returned for any list passed in.
            return DoGetSession(true)
                .CreateCriteria<Distributor>()
                .Add(Restrictions.Where<Distributor>(x => x.Flag == Core.Domain.ObjectState.Active))
                .Add(Restrictions.Where<Distributor>(x => x.DistributorType.Id.IsIn(types) || x.DistributorType == null))
                .List<Distributor>();
        }

        [Transaction(ReadOnly = true)]
        public IList<DistributorProfileMapping> GetDistributorProfileMapping()
        {
            return DoGetSession(true)
                .GetNamedQuery("DistributorProfileMapping")
                .List<DistributorProfileMapping>();
        }

        [Transaction(ReadOnly = true)]
        public IList<Distributor> GetValidTender()
        {
            // Captured once so both ends of the tender window are compared against the same
            // local-time instant.
            var now = DateTime.Now;

            // Valid means TenderValidFrom is set and already reached, and TenderValidTo is either
            // missing (open-ended) or not yet passed. For example, From yesterday with To null
            // qualifies, but From tomorrow does not.
            return DoGetSession(true)
                .CreateCriteria<Distributor>()
                .Add(Restrictions.Where<Distributor>(x => x.TenderValidFrom != null && x.TenderValidFrom <= now && (x.TenderValidTo == null || x.TenderValidTo >= now)))
                .List<Distributor>();
        }

        [Transaction(ReadOnly = true)]
        public Distributor FindByIdno1(string idno1)
        {
            // Returns the first active match or null. No ordering is applied, so which row comes
            // first among duplicates is not fixed.
            return DoGetSession(true)
                .CreateCriteria<Distributor>()
                .Add(Restrictions.Where<Distributor>(x => x.Flag == Core.Domain.ObjectState.Active))
                .Add(Restrictions.Where<Distributor>(x => x.Idno1 == idno1))
                .List<Distributor>()
                .FirstOrDefault();
        }

        [Transaction(ReadOnly = true)]
        public Distributor FindByName(string name)
        {
            return DoGetSession(true)
                .CreateCriteria<Distributor>()
                .Add(Restrictions.Where<Distributor>(x => x.Flag == Core.Domain.ObjectState.Active))
                .Add(Restrictions.Where<Distributor>(x => x.Name == name))
                .List<Distributor>()
                .FirstOrDefault();
        }
    }
}
