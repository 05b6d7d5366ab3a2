/*
 * Looks up CoTypeInGroup rows, optionally narrowed to a set of group ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.Contract.Dao
{
	public class CoTypeInGroupDao : HibernateDao<CoTypeInGroup>, ICoTypeInGroupDao
	{
        public IList<CoTypeInGroup> FindByGroups(IList<Guid> grps)
        {
            var criteria = DoGetSession(true)
                .CreateCriteria<CoTypeInGroup>();
            // A null list skips the group filter, so rows of every group are returned. A non-null
            // list keeps only rows whose Group.Id is in it.
            if(grps != null)
                criteria = criteria.Add(Restrictions.In("Group.Id", grps.ToArray()));
            criteria = criteria.AddActiveFlag();
            return criteria.List<CoTypeInGroup>();
        }
    }
}
