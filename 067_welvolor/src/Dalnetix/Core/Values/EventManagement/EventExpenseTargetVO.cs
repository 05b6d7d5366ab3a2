/*
 * Pairs an attendee with an event expense, plus an order value, as auto-properties that raise no
 * change notification. Nothing here updates AttendeeVO.Expenses or EventExpenseVO.Target to match
 * this pairing.
 */
using TelsaVio.Core.Values;
using dalnetix.Core.Values.EventManagement;

namespace dalnetix.Core.Values.EventManagement
{
    public class EventExpenseTargetVO : welvolor.dalnetix.Core.Values.BaseNotificationVO
    {

        #region Properties

        public AttendeeVO Attendee { get; set; }
        public EventExpenseVO EventExpense { get; set; }
        public int Sorder { get; set; }


        /// <summary>
        /// Fixed at 234; the empty setter discards any assignment.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 234; }
            set
            {

            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of EventExpenseTargetVO
        /// </summary>
        public EventExpenseTargetVO() :
            base()
        {
        }



        #endregion Constructors

    
    }
}
