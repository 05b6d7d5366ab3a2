using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for assignment of an event to a user group
    /// </summary>
    public class EventUserGroupAssignmentVO : BaseNotificationVO
    {
        #region Properties

        public EventVO Event { get; set; }

        public GroupVO UserGroup { get; set; }


        
        /// <summary>
        /// Type number is fixed at 226; the setter discards values.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 226; }
            set
            {

            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of EventUserGroupAssignmentVO
        /// </summary>
        public EventUserGroupAssignmentVO() :
            base()
        {
        }
        #endregion Constructors

    }
}
