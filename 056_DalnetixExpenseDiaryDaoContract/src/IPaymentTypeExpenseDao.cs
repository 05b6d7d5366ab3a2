/*
 * Data access for PaymentTypeExpense. SearchByType takes a type Guid and a useinwin flag that
 * defaults to true.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IPaymentTypeExpenseDao : IDao<PaymentTypeExpense>
    {
        IList<PaymentTypeExpense> SearchByType(Guid type, bool useinwin = true);
    }
}
