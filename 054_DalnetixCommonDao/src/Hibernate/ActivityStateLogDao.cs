/*
 * Finds the newest state log entry of an activity, ordered by Date and matched on Activity.Id.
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
    public class ActivityStateLogDao : HibernateDao<ActivityStateLog>, IActivityStateLogDao, IDao<ActivityStateLog>
    {
        /// <summary>
        /// Descending order with one result gives the latest log entry for the activity; null when
        /// none exist.
        /// </summary>
        [TransactionAttribute(ReadOnly = true)]
        public ActivityStateLog GetCurrentState(Guid act)
        {
            var crit = this.DoGetSession().CreateCriteria<ActivityStateLog>();
            // "Activity.Id" is compared on the stored reference, so no alias is needed.
            crit.Add(Restrictions.Eq("Activity.Id", act));
            crit.AddOrder(Order.Desc("Date"));
            // When two entries share the latest Date, the database decides which one comes back.
            crit.SetMaxResults(1);
            var results = crit.List<ActivityStateLog>();
            if (results.Count > 0)
                return results[0];

            return null;
        }
    }
}
