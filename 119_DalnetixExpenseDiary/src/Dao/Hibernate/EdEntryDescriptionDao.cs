/*
 * Returns the active entry descriptions whose EntryType equals the given identifier, using one
 * criteria query on the base DAO's session.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryDescriptionDao : HibernateDao<EdEntryDescription>, IEdEntryDescriptionDao
    {      
        public IList<EdEntryDescription> SearchByType(System.Guid type)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntryDescription>();

            ret.Add(Restrictions.Where<EdEntryDescription>(x => x.Flag == Core.Domain.ObjectState.Active));
            // EntryType is matched as a plain value, without a join.
            ret.Add(Restrictions.Where<EdEntryDescription>(x => x.EntryType == type));

            return ret.List<EdEntryDescription>();
        }
    }
}
