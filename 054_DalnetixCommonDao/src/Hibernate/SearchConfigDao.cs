/*
 * Lists active search configurations of one type that are assigned either to a given user or to
 * any of a set of org units. Each list method builds a criteria query on SearchConfig and limits
 * its Id to the ids projected by an active link-table subquery, UserSearchConfig or
 * OrgUnitSearchConfig. Both link rows and configurations must carry the Active flag. The optional
 * validity date is handed to AddValidityFilter last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao;
using Spring.Transaction.Interceptor;
using NHibernate.Criterion;
using NHibernate;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class SearchConfigDao : Dalnetix.Core.Dao.Hibernate.HibernateDao<SearchConfig>, ISearchConfigDao, IDao<SearchConfig>
    {
        [Transaction(ReadOnly = true)]
        public IList<SearchConfig> ListByUserId(Guid userid, Guid typeid, DateTime? validity = null)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<SearchConfig>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            crit.Add(Restrictions.Where<SearchConfig>(x => x.Type.Id == typeid));
            // The helper returns object, so the result is cast back to DetachedCriteria before it
            // is used as a subquery.
            DetachedCriteria sub = GetUserSearchSubQuery(userid) as DetachedCriteria;
            // The IN subquery keeps a configuration when at least one active link row points to
            // it, and a configuration linked more than once still appears once.
            crit.Add(Subqueries.PropertyIn("Id", sub));
            crit.AddValidityFilter(validity);
            return crit.List<SearchConfig>();
        }

        /// <summary>
        /// This helper is public and static, so other queries can reuse it without an instance of
        /// this class.
        /// </summary>
        public static object GetUserSearchSubQuery(Guid userid)
        {
            DetachedCriteria sub = DetachedCriteria.For<UserSearchConfig>();
            sub.Add(Restrictions.Eq("Flag", ObjectState.Active));
            sub.Add(Restrictions.Where<UserSearchConfig>(x => x.User.Id == userid));

            // Projecting SearchConfig.Id makes the subquery return only configuration ids, which
            // matches the PropertyIn on Id.
            sub.SetProjection(Projections.Property<UserSearchConfig>(x => x.SearchConfig.Id));

            return sub;
        }

        [Transaction(ReadOnly = true)]
        public IList<SearchConfig> ListByOrgUnit(IEnumerable<Guid> orgunitids, Guid typeid, DateTime? validity = null)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<SearchConfig>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            crit.Add(Restrictions.Where<SearchConfig>(x => x.Type.Id == typeid));
            DetachedCriteria sub = GetOrgUnitSearchSubQuery(orgunitids) as DetachedCriteria;
            crit.Add(Subqueries.PropertyIn("Id", sub));
            crit.AddValidityFilter(validity);
            return crit.List<SearchConfig>();
        }

        private static object GetOrgUnitSearchSubQuery(IEnumerable<Guid> orgunitids)
        {
            DetachedCriteria sub = DetachedCriteria.For<OrgUnitSearchConfig>();
            sub.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // The ids are materialized with ToArray, so a lazy sequence is enumerated once here. A
            // configuration qualifies through any of the given org units.
            sub.Add(Restrictions.In(Projections.Property<OrgUnitSearchConfig>(x=>x.OrgUnit.Id),orgunitids.ToArray()));
            sub.SetProjection(Projections.Property<OrgUnitSearchConfig>(x => x.SearchConfig.Id));

            return sub;
        }
    }
}
