/*
 * Binds EventTypeUpGroupAssignmentVO to its data object through the shared base, adding only the
 * two standard constructors.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.EventManagement;

namespace dalnetix.Core.Objects.EventManagement
{
    public class EventTypeUpGroupAssignmentBO : welvolor.dalnetix.Core.Objects.BaseBO<EventTypeUpGroupAssignmentVO, dalnetix.Data.Sql.EventManagement.EventTypeUpGroupAssignmentDO>
    {
        public EventTypeUpGroupAssignmentBO() : base() { }
        public EventTypeUpGroupAssignmentBO(EventTypeUpGroupAssignmentVO values) : base(values) { }
    }
}
