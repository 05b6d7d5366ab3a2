/*
 * Extends the budget assignment with one extra decimal, RemainingAmount. Both constructors pass
 * straight to the base class, so Id handling and field defaults stay the same.
 */
using System;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Core.Values;
namespace dalnetix.Core.Values.Budget
{
    public class BudgetAssignmentWithRemainderVO : BudgetAssignmentVO
    {
        #region Attributes
        /// <summary>
        /// Defaults to zero, and nothing here computes it from Amount.
        /// </summary>
        private decimal _remainingAmount;
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Remaining amount (spent)
        /// </summary>
        public decimal RemainingAmount
        {
            get { return _remainingAmount; }
            set { _remainingAmount = value; }
        }
        #endregion Properties

        #region Constructors
        public BudgetAssignmentWithRemainderVO() : base() { }

        public BudgetAssignmentWithRemainderVO(Guid pId)
            : base(pId)
        { }
        #endregion Constructors
    }
}
