/*
 * Describes a budget period by its name and an assignment count, as a data object whose properties
 * are not checked.
 */
using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Budget
{
    public class BudgetPeriodVO : BaseVO
    {
        #region Attributes
        private string _name = "";
        /// <summary>
        /// A stored number set by callers; nothing here recounts it from any assignment list, so it
        /// stays 0 until assigned.
        /// </summary>
        private int _assignmentCount = 0;
        #endregion Attributes

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int AssignmentCount
        {
            get { return _assignmentCount; }
            set { _assignmentCount = value; }
        }
        #endregion Properties

        #region Constructors
        public BudgetPeriodVO() : base() { }

        public BudgetPeriodVO(Guid pId)
            : this()
        {
            Id = pId;
        }
        #endregion Constructors
    }
}
