using System;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for event state
    /// </summary>
    public class EventStateVO : TypeVO
    {
        #region Properties

        /// <summary>
        /// Group is fixed to the event state group.
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.EventStateType; }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of EventStateVO
        /// </summary>
        public EventStateVO() :
            base()
        {
        }

        /// <summary>
        /// Calls base() directly rather than this(), which is equivalent as the parameterless
        /// constructor adds nothing.
        /// </summary>
        public EventStateVO(Guid pId) : base()
        {
            this.Id = pId;
        }
        #endregion Constructors

    }
}
