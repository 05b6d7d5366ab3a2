/*
 * Lists the budget entries of one event through EventBudgetDO; the DTO overload first converts the
 * event with EventBO.CreateVOFromDTO and then performs the same lookup.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.EventManagement;
using dalnetix.Data.Sql.EventManagement;
using dalnetix.Transport.EventManagement;
using dalnetix.Transport.Shared;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Objects.EventManagement
{
    public class EventBudgetBO : BaseBO<EventBudgetVO, EventBudgetDO>
    {
        public EventBudgetBO()
        {
        }

        public EventBudgetBO(EventBudgetVO values)
            : base(values)
        {
        }

        public static List<EventBudgetVO> ListForEvent(EventVO @event)
        {
            return EventBudgetDO.Instance.ListForEvent(@event);
        }

        /// <summary>
        /// Only fields carried on the DTO reach the query; state and type become null when their
        /// Ids are Guid.Empty.
        /// </summary>
        public static List<EventBudgetVO> ListForEvent(EventDTO @event)
        {
            EventVO vo = EventBO.CreateVOFromDTO(@event);
            return EventBudgetDO.Instance.ListForEvent(vo);
        }
    }
}
