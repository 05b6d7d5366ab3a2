/*
 * Maps PaymentTypeExpense rows of dbo.T3008_PAYMENTTYPEEXPENSE: a payment type id, an expense type
 * id and two usage flags.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class PaymentTypeExpenseMapping : BaseMap<PaymentTypeExpense>
    {
        public PaymentTypeExpenseMapping()
            : base(3008u, Cluster.VersionId_1, true, true)
        {
            Table("`T3008_PAYMENTTYPEEXPENSE`");
            Schema("dbo");
            // Ids are plain values, not References, so no related entity loads.
            Map(x => x.PaymentTypeId, "ID_0023_PAYMENTTYPE");
            Map(x => x.ExpenseTypeId, "ID_0023_EXPENSETYPE");
            Map(x => x.UseInWeb, "USEINWEB_3008");
            Map(x => x.UseInWin, "USEINWIN_3008");
        }
    }
}
