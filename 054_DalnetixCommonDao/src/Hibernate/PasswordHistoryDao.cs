/*
 * Returns a user's most recent active password-history entries, newest first.
 */
using Dalnetix.Core.Domain;
using NHibernate.Type;
using NHibernate;
using NHibernate.Criterion;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate;

public class PasswordHistoryDao : HibernateDao<PasswordHistory>, IPasswordHistoryDao
{
    /// <summary>
    /// Finds the latest password history entries of the user.
    /// </summary>
    /// <param name="user"></param>
    /// <param name="take"></param>
    public IList<PasswordHistory> FindByUser(User user, int take = 5)
    {
        // Sorting by Changedate descending before paging makes take select the newest entries.
        // With the default of 5 and 8 active rows stored, the 5 latest come back.
        return this.DoGetSession(true).CreateCriteria<PasswordHistory>()
            .Add(Restrictions.Eq("User", user))
            .Add(Restrictions.Eq("Flag", ObjectState.Active))                                
            .AddOrder(Order.Desc("Changedate"))            
            .SetFirstResult(0)
            .SetMaxResults(take)
            .List<PasswordHistory>();
    }
}
