/*
 * Lists the active contact hours that belong to one owner, sorted by Day.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;

using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;

using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ContactHourDao : HibernateDao<ContactHour>, IContactHourDao
    {
        /// <summary>
        /// Spring runs this method in a read-only transaction.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<ContactHour> FindByOwner(Guid id)
        {
            ICriteria criteria = DoGetSession().CreateCriteria<ContactHour>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<ContactHour>(x => x.Owner == id));
            // Rows with the same Day have no defined order among themselves, and an owner with no
            // rows gives an empty list.
            criteria.AddOrder(Order.Asc("Day"));
            return criteria.List<ContactHour>();
        }
    }
}
