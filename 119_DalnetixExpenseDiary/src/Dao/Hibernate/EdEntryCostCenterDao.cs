/*
 * Loads the cost-center rows attached to one expense-diary entry with a single NHibernate criteria
 * query on the session supplied by the base DAO.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryCostCenterDao : HibernateDao<EdEntryCostCenter>, IEdEntryCostCenterDao
    {      
        public IList<EdEntryCostCenter> SearchByEntry(System.Guid entryId)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntryCostCenter>();

            // Rows not flagged Active are left out, and both restrictions must hold, so an entry
            // without active rows yields an empty list.
            ret.Add(Restrictions.Where<EdEntryCostCenter>(x => x.Flag == Core.Domain.ObjectState.Active));
            ret.Add(Restrictions.Where<EdEntryCostCenter>(x => x.EdEntry.Id == entryId));

            return ret.List<EdEntryCostCenter>();
        }
    }
}
