using System;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Type for one state
    /// </summary>
    public class AttendeeRequestStateVO : TypeVO
    {


        #region Properties


        /// <summary>
        /// Group is fixed per subclass and ties this type to the attendee request state group.
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.AttendeeRequestStateType; }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of AttendeeRequestStateVO
        /// </summary>
        public AttendeeRequestStateVO() :
            base()
        {
        }

        /// <summary>
        /// Creates an instance of AttendeeRequestStateVO
        /// </summary>
        /// <param name="pId">ID of the attendee request state</param>
        public AttendeeRequestStateVO(Guid pId) :
            this()
        {
            // Chains to the parameterless constructor first so base initialization runs before the
            // Id is set.
            Id = pId;
        }
        #endregion


    }

}
