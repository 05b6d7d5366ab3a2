/*
 * Manages event user-group assignments through the shared base and lists those for an event. The
 * lookup accepts either an EventVO or an EventDTO.
 */
using System.Collections.Generic;


using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.EventManagement;
using dalnetix.Transport.EventManagement;

namespace dalnetix.Core.Objects.EventManagement
{
    public class EventUserGroupAssignmentBO : welvolor.dalnetix.Core.Objects.BaseBO<EventUserGroupAssignmentVO, dalnetix.Data.Sql.EventManagement.EventUserGroupAssignmentDO>
    {
        public EventUserGroupAssignmentBO() : base() { }
        public EventUserGroupAssignmentBO(EventUserGroupAssignmentVO values) : base(values) { }

        public static IList<EventUserGroupAssignmentVO> ListForEvent(EventVO Event)
        {
            return Data.Sql.EventManagement.EventUserGroupAssignmentDO.Instance.ListForEvent(Event);
        }

        public static IList<EventUserGroupAssignmentVO> ListForEvent(EventDTO Event)
        {
            // The DTO is rebuilt as an EventVO through EventBO, and the query then runs exactly as
            // in the value-object overload.
            var evnt = EventBO.CreateVOFromDTO(Event);
            return Data.Sql.EventManagement.EventUserGroupAssignmentDO.Instance.ListForEvent(evnt);
        }
    }
}
