/*
 * Manages event expenses through the shared business-object base and converts them between
 * EventExpenseVO and the AttendeeExpenseDTO transport type. The DTO constructor builds a value
 * object from the DTO before handing it to the base. The DTO overloads turn the incoming event or
 * attendee DTO into a value object through EventBO or AttendeeBO, query EventExpenseDO, and map
 * the results back to DTOs where a DTO list is returned.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.EventManagement;

namespace dalnetix.Core.Objects.EventManagement
{
    public class EventExpenseBO : welvolor.dalnetix.Core.Objects.BaseBO<EventExpenseVO, dalnetix.Data.Sql.EventManagement.EventExpenseDO>
    {
        public EventExpenseBO() : base() { }
        public EventExpenseBO(EventExpenseVO values) : base(values) { }

        /// <summary>
        /// The DTO is converted before the base constructor runs, so the base only ever sees an
        /// EventExpenseVO.
        /// </summary>
        public EventExpenseBO(dalnetix.Transport.EventManagement.AttendeeExpenseDTO values)
            : base(CreateVOFromAttendeeExpenseDTO(values)) { }

        public static List<EventExpenseVO> ListForEvent(EventVO @event)
        {
            return Data.Sql.EventManagement.EventExpenseDO.Instance.ListForEvent(@event);
        }

        public static List<EventExpenseVO> ListForEvent(dalnetix.Transport.EventManagement.EventDTO @event)
        {
            // The event DTO is first rebuilt as an EventVO, because the data object queries by
            // value object.
            return Data.Sql.EventManagement.EventExpenseDO.Instance.ListForEvent(EventBO.CreateVOFromDTO(@event));
        }

        public static List<EventExpenseVO> ListForAttendee(AttendeeVO value)
        {
            return Data.Sql.EventManagement.EventExpenseDO.Instance.ListForAttendee(value);
        }

        public static List<dalnetix.Transport.EventManagement.AttendeeExpenseDTO> ListForAttendee(dalnetix.Transport.EventManagement.AttendeeWithRightsDTO value)
        {
            // Each expense found is mapped to an AttendeeExpenseDTO, and the results keep the data
            // object's order.
            return Data.Sql.EventManagement.EventExpenseDO.Instance.ListForAttendee(AttendeeBO.CreateVOFromAttendeeWithRightsDTO(value))
                .Select(CreateAttendeeExpenseDTOFromVO).ToList();
        }

        private static EventExpenseVO CreateVOFromAttendeeExpenseDTO(dalnetix.Transport.EventManagement.AttendeeExpenseDTO exp)
        {
            // Linked objects are made from ids alone: event, owner, target, and cost center and
            // expense type when their ids are present. A missing cost center or expense type id
            // leaves that property null.
            EventExpenseVO vo = new EventExpenseVO(exp.Id);
            vo.Id = exp.Id;
            vo.CostCenter = !exp.CostCenterId.HasValue ? null : new TelsaVio.Core.Values.Finance.CostCenterVO(exp.CostCenterId.Value);
            vo.Currency = exp.Currency;
            vo.Date = exp.Date;
            vo.Description = exp.Description;
            vo.Event = new EventVO(exp.EventId);
            vo.ExpenseType = !exp.ExpenseTypeId.HasValue ? null : new TelsaVio.Core.Values.Finance.ExpenseDiary.EntryTypeVO(exp.ExpenseTypeId.Value);
            vo.Owner = new UserVO(exp.OwnerId);
            vo.Price = exp.Price;
            vo.Sorder = exp.Sorder;
            vo.Target = new AttendeeVO(exp.TargetId);
            return vo;
        }

        private static dalnetix.Transport.EventManagement.AttendeeExpenseDTO CreateAttendeeExpenseDTOFromVO(EventExpenseVO exp)
        {
            // A null cost center or expense type gives a null id and an empty name. Event, owner
            // and target must be non-null, because their ids are read directly.
            dalnetix.Transport.EventManagement.AttendeeExpenseDTO dto = new dalnetix.Transport.EventManagement.AttendeeExpenseDTO() 
            {
                 Id = exp.Id,
                 CostCenterId = exp.CostCenter != null ? exp.CostCenter.Id : null,
                  CostCenterName = exp.CostCenter != null ? exp.CostCenter.DisplayName : "",
                   Currency = exp.Currency,
                   Date = exp.Date,
                   Description = exp.Description,
                   EventId = exp.Event.Id,
                    ExpenseTypeId = exp.ExpenseType != null ? exp.ExpenseType.Id : null,
                     ExpenseTypeName = exp.ExpenseType != null ? exp.ExpenseType.TypeName : "",
                      OwnerId = exp.Owner.Id,
                       Price = exp.Price,
                        Sorder = exp.Sorder,
                         TargetId = exp.Target.Id
            };
            return dto;
        }
    }
}
