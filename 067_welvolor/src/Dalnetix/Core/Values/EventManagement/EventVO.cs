/*
 * Describes one event with its name, dates, state, type, location, head count, planned price,
 * owner and institution. The properties are not checked, so nothing enforces DateStart before
 * DateEnd or any order for DateClose and DateWarn.
 */
using System;

using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    public class EventVO : BaseNotificationVO
    {
        #region Properites
        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime DateStart { get; set; }

        public DateTime DateEnd { get; set; }

        public DateTime DateClose { get; set; }

        public DateTime DateWarn { get; set; }

        public EventStateVO State { get; set; }

        public EventTypeVO Type { get; set; }

        public string Location { get; set; }

        public int HeadCount { get; set; }

        public decimal PlannedPrice { get; set; }

        public UserVO Owner { get; set; }

        public InstitutionVO Institution { get; set; }
        #endregion Properites

        #region Constructors
        /// <summary>
        /// Creates an instance of EventVO
        /// </summary>
        public EventVO() :
            base()
        {
        }

        
        public EventVO(System.Guid pId) : base()
        {
            this.Id = pId;
        }

        /// <summary>
        /// Sets only State and Owner after the parameterless constructor. Every other property
        /// keeps its default, such as a null Name or DateTime.MinValue dates.
        /// </summary>
        public EventVO(EventStateVO state, UserVO owner)
            : this()
        {
            this.State = state;
            this.Owner = owner;
        }
        #endregion
    }

}
