/*
 * Finds cost centers through two link tables. CostCenterTree rows give a child's parent, and
 * BeRelation rows whose IdA equals a reference id supply the ids of related cost centers. Both
 * queries pass through AddActiveFlag and AddValidityFilter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CostCenterDao : HibernateDao<CostCenter>, ICostCenterDao
    {
        public CostCenter GetParent(Guid childId)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<CostCenterTree>();
            criteria.AddActiveFlag().AddValidityFilter();
            criteria.Add(Restrictions.Where<CostCenterTree>(tree => tree.Child.Id == childId));
            // No order is set, so if several tree rows qualify, the parent returned is whichever
            // row the database yields first. The result is null when no row qualifies.
            IList<CostCenterTree> trees = criteria.SetMaxResults(1).List<CostCenterTree>();
            if (trees.Any())
            {
                return trees[0].Parent;
            }
            return null;
        }

        public IList<CostCenter> ListByRefId(Guid refid, DateTime? dateTime=null)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<CostCenter>();
            criteria.AddActiveFlag().AddValidityFilter();
            DetachedCriteria dc = DetachedCriteria.For<BeRelation>();
            dc.Add(Restrictions.Eq("Flag", ObjectState.Active));
            dc.Add(Restrictions.Where<BeRelation>(x => x.IdA == refid));
            // Relation validity is checked only when dateTime is given, while the cost centers
            // themselves are always filtered. For example, relations from R to C1 and from R to C2
            // return C1 and C2 if both pass the filters.
            if (dateTime != null)
            {
                dc.AddValidityFilter(dateTime);
            }
            dc.SetProjection(Projections.Property<BeRelation>(x => x.IdB));
            criteria.Add(Subqueries.PropertyIn("Id", dc));
            return criteria.List<CostCenter>();
        }
    }
}
