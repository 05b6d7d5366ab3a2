using dalnetix.Core.Values.EventManagement;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    /// <summary>
    /// Cached list of the event states.
    /// </summary>
    public class EventStateSL : DramerexTypeSL<EventStateVO, EventStateSL>
    {
        protected EventStateSL()
        {
        }
    }
}
