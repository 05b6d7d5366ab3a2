/*
 * Looks up a user's detail record, keeping only entries that are active and pass the validity
 * filter.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class UserDetailDao : HibernateDao<UserDetail>, IUserDetailDao
    {
        public IList<UserDetail> FindByUser(Guid userid)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<UserDetail>();
            criteria.AddValidityFilter().AddActiveFlag();
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.Where<UserDetail>(x => x.User.Id == userid));
            // SetMaxResults(1) caps the result at one row, so the list is empty or holds one
            // detail. No order is set, so the database picks which match is returned.
            return criteria.SetMaxResults(1).List<UserDetail>();
        }
    }
}
