/*
 * Holds a named budget with its list of budgeted items, an assignment count and two display flags.
 * All of these values are set from outside, and none are derived here.
 */
using System;
using System.Collections.Generic;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Budget
{
    public class BudgetVO : BaseVO
    {
        #region Attributes
        private string _name = "";
        /// <summary>
        /// No constructor creates this list, so EDItemsBudgeted is null on a new instance and
        /// callers must assign a list before adding to it.
        /// </summary>
        private List<EDItemBudgetedVO> _EDItemsBudgeted;
        private int _assignmentCount = 0;
        #endregion Attributes

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<EDItemBudgetedVO> EDItemsBudgeted
        {
            get { return _EDItemsBudgeted; }
            set { _EDItemsBudgeted = value; }
        }
        public int AssignmentCount
        {
            get { return _assignmentCount; }
            set { _assignmentCount = value; }
        }

        /// <summary>
        /// Both display flags are auto-properties that default to false.
        /// </summary>
        public bool ShowInAnnualSummary { get; set; }

        public bool ShowInBudgetTab { get; set; }

        #endregion Properties

        #region Constructors
        public BudgetVO() : base() { }

        public BudgetVO(Guid pId)
            : this()
        {
            Id = pId;
        }
        #endregion Constructors
    }
}
