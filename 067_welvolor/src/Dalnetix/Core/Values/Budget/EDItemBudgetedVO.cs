/*
 * Links one budget item to a budget. The item is held as an object, while the budget is referenced
 * only by its Guid.
 */
using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Budget
{
    public class EDItemBudgetedVO : BaseVO
    {
        #region Attributes
        private EDBudgetItemVO _edBudgetItemVO;
        /// <summary>
        /// Starts as Guid.Empty, so a new instance refers to no budget until BudgetId is assigned.
        /// </summary>
        private Guid _budgetId = Guid.Empty;
        #endregion Attributes

        #region Properties


        public Guid BudgetId
        {
            get { return _budgetId; }
            set { _budgetId = value; }
        }

        public EDBudgetItemVO EDBudgetItem
        {
            get { return _edBudgetItemVO; }
            set { _edBudgetItemVO = value; }
        }
        #endregion Properties

        #region Constructors
        public EDItemBudgetedVO() { }

        public EDItemBudgetedVO(Guid pId)
            : this()
        {
            Id = pId;
        }
        #endregion Constructors
    }
}
