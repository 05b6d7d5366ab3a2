/*
 * Lists active PaymentTypeExpense rows for one PaymentTypeId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class PaymentTypeExpenseDao : HibernateDao<Contract.Domain.PaymentTypeExpense>, Contract.IPaymentTypeExpenseDao
    {
        public IList<PaymentTypeExpense> SearchByType(Guid type, bool useinwin = true)
        {
            var criteria = DoGetSession(true).CreateCriteria<PaymentTypeExpense>();
            criteria.Add(Restrictions.Where<PaymentTypeExpense>(x => x.Flag == ObjectState.Active));
            criteria.Add(Restrictions.Where<PaymentTypeExpense>(x => x.PaymentTypeId == type));
            // With the default useinwin true, only rows whose UseInWin is set come back. Passing
            // false drops that filter, so rows with either value are returned, not only those with
            // it unset.
            if (useinwin)
            {
                criteria.Add(Restrictions.Where<PaymentTypeExpense>(x => x.UseInWin));
            }
            return criteria.List<PaymentTypeExpense>();
        }

    }
}
