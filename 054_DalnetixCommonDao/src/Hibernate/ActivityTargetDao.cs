/*
 * Lists all target rows of one activity, with no Flag filter and no ordering, so rows come back in
 * database order.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class ActivityTargetDao : HibernateDao<ActivityTarget>, IActivityTargetDao, IDao<ActivityTarget>
    {
        public IList<ActivityTarget> FindByActivity(Guid activityid)
        {
            var crit = this.DoGetSession().CreateCriteria<ActivityTarget>();
            crit.Add(Restrictions.Where<ActivityTarget>(x => x.Activity.Id == activityid));
            return crit.List<ActivityTarget>();
        }
    }
}
