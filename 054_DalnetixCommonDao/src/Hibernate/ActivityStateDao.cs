/*
 * Reads an activity's state history, matched on Activity.Id and ordered by Date. GetCurrentState
 * takes the newest row and ListStates returns all rows; neither filters on Flag.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Domain;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class ActivityStateDao : HibernateDao<ActivityState>, IActivityStateDao, IDao<ActivityState>
    {
        /// <summary>
        /// Sorted descending by Date with one row taken, so this returns the latest state;
        /// null when there are none.
        /// </summary>
        [TransactionAttribute(ReadOnly = true)]
        public ActivityState GetCurrentState(Guid act)
        {
            var crit = this.DoGetSession().CreateCriteria<ActivityState>();
            crit.Add(Restrictions.Eq("Activity.Id", act));
            crit.AddOrder(Order.Desc("Date"));
            crit.SetMaxResults(1);
            var results = crit.List<ActivityState>();
            if (results.Count > 0)
                return results[0];

            return null;
        }

        /// <summary>
        /// Ascending Date puts the oldest state first and the current one last; an activity without
        /// states yields an empty list.
        /// </summary>
        [TransactionAttribute(ReadOnly = true)]
        public IList<ActivityState> ListStates(Guid act)
        {
            var crit = this.DoGetSession().CreateCriteria<ActivityState>();
            crit.Add(Restrictions.Eq("Activity.Id", act));
            crit.AddOrder(Order.Asc("Date"));
            return crit.List<ActivityState>();
        }
    }
}
