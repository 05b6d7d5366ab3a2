using System;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for event type
    /// </summary>
    public class EventTypeVO : TypeVO
    {
        #region Properties

        /// <summary>
        /// Group is fixed to the event type group for every instance.
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.EventType; }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of EventTypeVO
        /// </summary>
        public EventTypeVO() :
            base()
        {
        }

        /// <summary>
        /// Creates an instance of EventTypeVO
        /// </summary>
        /// <param name="pId"></param>
        public EventTypeVO(Guid pId) : base()
        {
            this.Id = pId;
        }
        #endregion Constructors

    }
}
