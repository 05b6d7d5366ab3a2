/*
 * Describes one budgetable item by combining an entry type, a cost center, a payment type and an
 * entry description. EDItemBudgetedVO links such an item to a budget through its BudgetId. Every
 * reference starts null and is filled in by callers.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;

namespace dalnetix.Core.Values.Budget
{
    public class EDBudgetItemVO : BaseVO
    {
        #region Attributes
        private EntryTypeVO _expenseType;
        private CostCenterVO _costCenter;
        private EDPaymentTypeVO paymentType;
        #endregion Attributes

        #region Properties


        public EntryTypeVO ExpenseType
        {
            get { return _expenseType; }
            set { _expenseType = value; }
        }

        public CostCenterVO CostCenter
        {
            get { return _costCenter; }
            set { _costCenter = value; }
        }

        public EDPaymentTypeVO PaymentType
        {
            get { return paymentType; }
            set { paymentType = value; }
        }

        /// <summary>
        /// The only auto-property in the class, so it has no declared backing field; it starts null
        /// like the others.
        /// </summary>
        public EntryDescriptionVO EntryDescription { get; set; }
        #endregion Properties

        #region Constructors
        public EDBudgetItemVO() { }

        public EDBudgetItemVO(Guid pId)
            : this()
        {
            Id = pId;
        }
        #endregion Constructors
    }
}
