using dalnetix.Core.Values.EventManagement;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    /// <summary>
    /// Cached list of the attendee request states.
    /// </summary>
    public class AttendeeRequestStateSL : DramerexTypeSL<AttendeeRequestStateVO, AttendeeRequestStateSL>
    {
        protected AttendeeRequestStateSL()
        {
        }
    }
}
