/*
 * Records one attendee of an event: the person, their request state, a planned price, an XML note,
 * an owner and a list of expenses. All of these are auto-properties that are not checked.
 */
using System;
using System.Xml.Linq;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for event attendee/visitor
    /// </summary>
    public class AttendeeVO : BaseNotificationVO
    {
        #region Properties

        public EventVO Event { get; set; }

        public PersonVO Person { get; set; }

        public AttendeeRequestStateVO RequestState { get; set; }

        public decimal PlannedPrice { get; set; }

        public XDocument Note { get; set; }

        public UserVO Owner { get; set; }

        public List<EventExpenseVO> Expenses { get; set; }

        /// <summary>
        /// Always reports 230; the setter discards any value, so assigning BeTypeNumber has no
        /// effect.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 230; }
            set
            {

            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of AttendeeVO
        /// </summary>
        public AttendeeVO() :
            base()
        {
        }

        /// <summary>
        /// Calls base() directly rather than this(), which gives the same result because the
        /// parameterless constructor has an empty body.
        /// </summary>
        public AttendeeVO(Guid pId) : base()
        {
            this.Id = pId;
        }

        #endregion Constructors

    }

}
