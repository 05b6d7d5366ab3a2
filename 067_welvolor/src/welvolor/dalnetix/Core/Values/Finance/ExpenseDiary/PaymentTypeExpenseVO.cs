/*
 * Links a payment type to an expense entry type with a sort order and separate flags for use in
 * the web and win clients.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class PaymentTypeExpenseVO : BaseVO
    {
        private EDPaymentTypeVO _paymentType; //MANY-TO-ONE
        private EntryTypeVO _expenseType;
        private int _sorder;
        private Boolean _useInWeb;
        private Boolean _useInWin;

        public PaymentTypeExpenseVO()
        {

        }

        public PaymentTypeExpenseVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// All members are plain field-backed properties; the two references start null, Sorder at
        /// 0 and both use flags at false.
        /// </summary>
        public EDPaymentTypeVO PaymentType { get { return _paymentType; } set { _paymentType = value; } }
        public EntryTypeVO ExpenseType { get { return _expenseType; } set { _expenseType = value; } }
        public int Sorder { get { return _sorder; } set { _sorder = value; } }
        public Boolean UseInWeb { get { return _useInWeb; } set { _useInWeb = value; } }
        public Boolean UseInWin { get { return _useInWin; } set { _useInWin = value; } }
    }
}
