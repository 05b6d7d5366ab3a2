/*
 * Maps events between the EventDTO used by callers and the EventVO stored through EventDO,
 * computes the DTO's Edit, View and AddRequest rights from the state machine, and applies state
 * shifts. A state or type Id of Guid.Empty on the DTO side stands for null on the value-object
 * side, and state and type names are looked up in the static lists on the way back out.
 * EnsureLoaded and the DTO-based ChangeState both convert the DTO into a value object, act on it,
 * then compute rights again for the user.
 */
using System;
using System.Data;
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
    public class EventBO : BaseBO<EventVO, EventDO>, IStateMachine
    {
        public EventBO()
        {
        }

        public EventBO(EventVO values)
            : base(values)
        {
        }

        public EventBO(EventDTO values)
        {
            Values = CreateVOFromDTO(values);
        }

        /// <summary>
        /// Passes every filter to EventDO unchanged and returns its DataSet.
        /// </summary>
        public static DataSet Search(DateTime pDateFrom, DateTime pDateTo, string pEventName, EventTypeVO pType, EventStateVO pState, UserVO pSearchBy)
        {
            return EventDO.Instance.Search(pDateFrom, pDateTo, pEventName, pType, pState, pSearchBy);
        }

        #region IStateMachine Members

        /// <summary>
        /// Replaces only the state on the current Values with an object holding the target Id, then
        /// saves with the given user.
        /// </summary>
        public StateShiftResult ChangeState(StateShiftVO shift, UserVO changeUser)
        {
            this.Values.State = new EventStateVO(shift.StateTo.Id);
            if (this.Save(changeUser))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
            }

            return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
        }

        /// <summary>
        /// Always reports Ok; no check is made before a shift.
        /// </summary>
        public StateShiftResult Validate()
        {
            return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
        }

        #endregion

        /// <summary>
        /// Changes the caller's DTO to the target state, recomputes its rights for that state, then
        /// saves a value object built from it. A target of any other type fails with the
        /// save-failure message.
        /// </summary>
        public StateShiftResult ChangeState(BaseDTO target,
           StateShiftVO shift,
           UserBO changeUser, StateMachineBO stateMachine)
        {

            if (!(target is EventDTO))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
            }

            EventDTO dto = target as EventDTO;
            dto.StateId = shift.StateTo.Id;
            dto.StateName = EventStateSL.Instance.GetItemById(shift.StateTo.Id).TypeName;
            Values = CreateVOFromDTO(dto);
            LoadRights(dto, changeUser, stateMachine);
            if (this.Save(changeUser.Values))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
            }

            return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
        }



        /// <summary>
        /// Starts a blank event owned by pUser in the given state; only the state, its name and the
        /// owner are set before rights are computed, and no Id is assigned here.
        /// </summary>
        public static EventDTO CreateNewDTO(EventStateVO pEventStateVO, UserBO pUser, StateMachineBO stateMachine)
        {
            EventDTO dto = new EventDTO()
            {
                StateId = pEventStateVO.Id,
                StateName = EventStateSL.Instance.GetItemById(pEventStateVO.Id).TypeName,
                OwnerId = pUser.Values.Id
            };
            LoadRights(dto, pUser, stateMachine);

            return dto;
        }

        /// <summary>
        /// Each flag is a separate check in the Events section against the DTO's state and owner
        /// for the given user.
        /// </summary>
        public static void LoadRights(EventDTO dto, UserBO pUser, StateMachineBO stateMachine)
        {
            dto.CanEdit =
                    stateMachine.
                        HasRightForSectionActionState
                        (SectionType.Events, ActionType.Edit, new TypeVO(dto.StateId),
                            new UserVO(dto.OwnerId), pUser.Values);
            dto.CanView =
                    stateMachine.
                        HasRightForSectionActionState
                        (SectionType.Events, ActionType.View, new TypeVO(dto.StateId),
                            new UserVO(dto.OwnerId), pUser.Values);

            dto.CanAddRequest =
                    stateMachine.
                        HasRightForSectionActionState
                        (SectionType.Events, ActionType.AddRequest, new TypeVO(dto.StateId),
                            new UserVO(dto.OwnerId), pUser.Values);
        }

        public static EventVO CreateVOFromDTO(EventDTO dto)
        {
            EventVO ev = new EventVO();
            ev.Id = dto.Id;
            // Guid.Empty becomes null, matching CreateDTOFromVO, which turns a null state or type
            // back into Guid.Empty with an empty name. Owner is always created, even when OwnerId
            // is empty.
            ev.State = dto.StateId != Guid.Empty ? new EventStateVO(dto.StateId) : null;
            ev.Type = dto.TypeId != Guid.Empty ? new EventTypeVO(dto.TypeId) : null;
            ev.DateClose = dto.DateClose;
            ev.DateEnd = dto.DateEnd;
            ev.DateStart = dto.DateStart;
            ev.DateWarn = dto.DateWarn;
            ev.HeadCount = dto.HeadCount;
            ev.Location = dto.Location;
            ev.Name = dto.Name;
            ev.Description = dto.Description;
            ev.PlannedPrice = dto.PlannedPrice;
            ev.Owner = new UserVO(dto.OwnerId);

            return ev;
        }

        /// <summary>
        /// Expects Owner to be set; state and type names are looked up by Id in the static lists
        /// rather than read from the value object.
        /// </summary>
        public static EventDTO CreateDTOFromVO(EventVO dto)
        {
            return new EventDTO()
            {
                Id = dto.Id,
                StateName = dto.State != null ? EventStateSL.Instance.GetItemById(dto.State.Id).TypeName : "",
                StateId = dto.State != null ? dto.State.Id : Guid.Empty,
                TypeName = dto.Type != null ? EventTypeSL.Instance.GetItemById(dto.Type.Id).TypeName : "",
                TypeId = dto.Type != null ? dto.Type.Id : Guid.Empty,
                DateClose = dto.DateClose,
                DateEnd = dto.DateEnd,
                DateStart = dto.DateStart,
                DateWarn = dto.DateWarn,
                HeadCount = dto.HeadCount,
                Location = dto.Location,
                Name = dto.Name,
                Description = dto.Description,
                PlannedPrice = dto.PlannedPrice,
                OwnerId = dto.Owner.Id
            };
        }

        /// <summary>
        /// Fills in the event the DTO identifies: the returned DTO is built from vo after
        /// ensureLoaded runs, IsSaved carries that call's result, and rights are computed afresh.
        /// </summary>
        public static EventDTO EnsureLoaded(EventDTO value, UserBO pUser, StateMachineBO stateMachine)
        {
            EventVO vo = CreateVOFromDTO(value);
            bool loaded = new EventBO(vo).ensureLoaded();
            EventDTO dto = CreateDTOFromVO(vo);
            dto.IsSaved = loaded;

            LoadRights(dto, pUser, stateMachine);

            return dto;
        }
    }
}
