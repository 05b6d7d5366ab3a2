/*
 * Lists a user's tags that are active and pass the validity filter for the current day.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserTagDao : HibernateDao<UserTag>, IUserTagDao
    {
        [Transaction(ReadOnly = true)]
        public IList<UserTag> GetUserTags(Guid userId)
        {
            var today = DateTime.UtcNow.Date.ToUtcDate();
            var crit = DoGetSession().CreateCriteria<UserTag>();
            // The validity date is DateTime.Today, which is the machine's local date, so near
            // midnight the result follows the local calendar.
            crit.AddActiveFlag()
                .AddValidityFilter(date: DateTime.Today);
            crit.Add(Restrictions.Where<UserTag>(x => x.UserId == userId));
            return crit.List<UserTag>();
        }
    }
}
