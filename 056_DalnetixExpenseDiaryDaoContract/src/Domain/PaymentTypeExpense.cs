/*
 * Pairing of a payment type id and an expense type id, both bare Guids, with the booleans UseInWin
 * and UseInWeb. IPaymentTypeExpenseDao.SearchByType filters these rows.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class PaymentTypeExpense : BaseObject
    {
        public PaymentTypeExpense()
        {
            BeTypeNumber = 3008;
        }   
        
        public virtual Guid PaymentTypeId { get; set; }
        public virtual Guid ExpenseTypeId { get; set; }
        public virtual bool UseInWin { get; set; }
        public virtual bool UseInWeb { get; set; }        
    }
}
