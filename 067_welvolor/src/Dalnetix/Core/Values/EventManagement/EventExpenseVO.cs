/*
 * Records one expense of an event: cost center, expense type, price, date, description, order
 * value, currency, owner and an optional attendee as Target. All values are auto-properties, so,
 * unlike in EventBudgetVO, setting them raises no property-change notification.
 */
using System;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for event expense
    /// </summary>
    public class EventExpenseVO : welvolor.dalnetix.Core.Values.BaseNotificationVO
    {
        #region Properites

        public CostCenterVO CostCenter { get; set; }

        public EntryTypeVO ExpenseType { get; set; }

        public EventVO Event { get; set; }

        public decimal Price { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }

        public int Sorder { get; set; }

        public string Currency { get; set; }

        public UserVO Owner { get; set; }

        /// <summary>
        /// Holds an attendee reference; nothing here keeps it in step with that attendee's Expenses
        /// list.
        /// </summary>
        public AttendeeVO Target { get; set; }

        public override int BeTypeNumber
        {
            get { return 235; }
            set
            {

            }
        }
        #endregion Properites

        #region Constructors
        /// <summary>
        /// Creates an instance of EventExpenseVO
        /// </summary>
        public EventExpenseVO() :
            base()
        {
        }
        /// <summary>
        /// Chains to the parameterless constructor, then sets Id.
        /// </summary>
        public EventExpenseVO(Guid pId) :
            this()
        {
            Id = pId;
        }
        #endregion
    }
}
