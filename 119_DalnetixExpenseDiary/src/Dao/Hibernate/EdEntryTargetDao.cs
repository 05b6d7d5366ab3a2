/*
 * Returns the active target rows linked to one expense-diary entry, filtered by that entry's Id in
 * a single criteria query on the base DAO's session.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryTargetDao : HibernateDao<EdEntryTarget>, IEdEntryTargetDao
    {      
        public IList<EdEntryTarget> SearchByEntry(System.Guid entry)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntryTarget>();

            ret.Add(Restrictions.Where<EdEntryTarget>(x => x.Flag == Core.Domain.ObjectState.Active));
            // An id that matches no entry yields an empty list.
            ret.Add(Restrictions.Where<EdEntryTarget>(x => x.EdEntry.Id == entry));

            return ret.List<EdEntryTarget>();
        }
    }
}
