using dalnetix.Core.Values.EventManagement;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    /// <summary>
    /// Cached list of the event types.
    /// </summary>
    public class EventTypeSL : DramerexTypeSL<EventTypeVO, EventTypeSL>
    {
        protected EventTypeSL()
        {
        }
    }
}
