using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for assignment of an event type to a user profile group
    /// </summary>
    public class EventTypeUpGroupAssignmentVO : BaseNotificationVO
    {
        #region Properties

        public EventTypeVO EventType { get; set; }

        public UserProfileGroupVO UpGroup { get; set; }

        /// <summary>
        /// Sorder gives the ordering among assignments.
        /// </summary>
        public int Sorder { get; set; }


        /// <summary>
        /// Type number is fixed at 222; writes are ignored.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 222; }
            set
            {

            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of EventTypeUpGroupAssignmentVO
        /// </summary>
        public EventTypeUpGroupAssignmentVO() :
            base()
        {
        }
        #endregion Constructors

    }
}
