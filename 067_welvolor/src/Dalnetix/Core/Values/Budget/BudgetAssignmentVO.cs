/*
 * Holds one budget assignment as a plain data object, linking a budget, a user and a period with
 * an amount, a currency code and a state. Every field sits behind a get/set property with no
 * checks. Nothing ties Amount to Currency, and nothing requires Budget, User or Period to be set.
 */
using System;
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace dalnetix.Core.Values.Budget
{
    public class BudgetAssignmentVO : BaseVO
    {
        #region Attributes
        private BudgetVO _budget;
        private UserVO _user;
        private BudgetPeriodVO _period;
        private decimal _amount;
        /// <summary>
        /// Starts as an empty string rather than null, so Currency on a new instance reads as ""
        /// until a caller assigns something else.
        /// </summary>
        private string _currency = "";
        /// <summary>
        /// New assignments default to Default (active), so callers need not set the state explicitly.
        /// </summary>
        private welvolor.dalnetix.Core.Values.State _state = welvolor.dalnetix.Core.Values.State.Default;
        #endregion Attributes

        #region Properties
        public welvolor.dalnetix.Core.Values.State State
        {
            get { return _state; }
            set { _state = value; }
        }

        public BudgetVO Budget
        {
            get { return _budget; }
            set { _budget = value; }
        }

        public UserVO User
        {
            get { return _user; }
            set { _user = value; }
        }

        public BudgetPeriodVO Period
        {
            get { return _period; }
            set { _period = value; }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        #endregion Properties

        #region Constructors
        public BudgetAssignmentVO() { }
        
        /// <summary>
        /// Runs the parameterless constructor first, then sets the inherited Id.
        /// </summary>
        public BudgetAssignmentVO(Guid pId)
            : this()
        {
            Id = pId;
        }
        #endregion Constructors
    }
}
