/*
 * Pairs an expense type key with a payment type key as plain strings, and ExpensePaymentValue adds
 * a double amount to such a pair.
 */
using System;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
   public class ExpensePayment
    {
        public string ExpenseTypeKey { set; get; }
        public string PaymentTypeKey { set; get; }

        public ExpensePayment() { }

        public ExpensePayment(string exp, string pay) {
            this.ExpenseTypeKey = exp;
            this.PaymentTypeKey = pay;
        }
    }

   public class ExpensePaymentValue : ExpensePayment
   {
       public Double Value { get; set; }
       public ExpensePaymentValue() { }
   }
}
