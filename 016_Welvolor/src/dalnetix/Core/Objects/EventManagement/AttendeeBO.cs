/*
 * Converts attendee records between the value objects loaded by AttendeeDO and the
 * AttendeeWithRightsDTO handed to callers, and fills each DTO's permission flags from the state
 * machine. Listing starts from an EventDTO, loads value objects for that event and owner, and
 * turns each one into a DTO whose flags come from LoadRights. Saving and state changes run the
 * other way: the DTO is rebuilt into a value object and stored through AttendeeDO or the base
 * Save.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class AttendeeBO : BaseBO<AttendeeVO, AttendeeDO>, IStateMachine
    {
        public AttendeeBO()
        {
        }

        public AttendeeBO(AttendeeVO values)
            : base(values)
        {
        }

        public AttendeeBO(AttendeeWithRightsDTO SelectedAttendee)
        {
            Values = CreateVOFromAttendeeWithRightsDTO(SelectedAttendee);
        }

        /// <summary>
        /// Returns one DTO per attendee loaded for the event and owner, in the same order; an empty
        /// result yields an empty list.
        /// </summary>
        public static List<AttendeeWithRightsDTO> ListForEvent(EventDTO @event, UserBO owner, StateMachineBO stateMachine)
        {
            EventVO vo = EventBO.CreateVOFromDTO(@event);
            List<AttendeeVO> att = AttendeeDO.Instance.ListForEvent(vo, owner.Values);

            // Swaps each request state for the AttendeeRequestStateSL item with the same Id, so
            // the TypeName later copied into StateName is the one held by that static list.
            att.ForEach(p => p.RequestState =
            AttendeeRequestStateSL
                .Instance
                .GetItemById(p.RequestState.Id));


            return att.Select(p =>
                {
                    return CreateAttendeeWithRightsDTOFromVO(p, owner, stateMachine);
                }).ToList();
        }

        /// <summary>
        /// Reads ids and names from the nested Event, Owner, Person and RequestState objects, so
        /// all four must be set on att; the flags are filled afterwards by LoadRights.
        /// </summary>
        public static AttendeeWithRightsDTO CreateAttendeeWithRightsDTOFromVO(AttendeeVO att, UserBO owner, StateMachineBO stateMachine)
        {
            AttendeeWithRightsDTO dto = new AttendeeWithRightsDTO
            {
                Id = att.Id,
                EventName = att.Event.Name,
                Event = EventBO.CreateDTOFromVO(att.Event),
                Note = att.Note,
                OwnerId = att.Owner.Id,
                OwnerName = att.Owner.LoginName,
                PersonId = att.Person.Id,
                PersonSortName = att.Person.SortName,
                PlannedPrice = att.PlannedPrice,
                StateId = att.RequestState.Id,
                StateName = att.RequestState.TypeName
            };

            LoadRights(dto, owner, stateMachine);

            return dto;
        }

        public static AttendeeVO CreateVOFromAttendeeWithRightsDTO(AttendeeWithRightsDTO att)
        {
            AttendeeVO vo = new AttendeeVO(att.Id)
            {
                Event = EventBO.CreateVOFromDTO(att.Event),
                Note = att.Note,
                Owner = new UserVO(att.OwnerId),
                Person = new PersonVO(att.PersonId),
                PlannedPrice = att.PlannedPrice,
                RequestState = new AttendeeRequestStateVO(att.StateId)
            };
            // Runs after the initializer because the nested objects exist only once it has
            // finished; EventName here replaces whatever Name EventBO.CreateVOFromDTO copied from
            // att.Event.
            vo.Event.Name = att.EventName;
            vo.Owner.LoginName = att.OwnerName;
            vo.Person.SortName = att.PersonSortName;
            vo.RequestState.TypeName = att.StateName;
            
            return vo;
        }

        /// <summary>
        /// Every flag needs two rights: one for the attendee section, checked against the
        /// attendee's state and owner, and CanAdd, checked against the event's state and owner.
        /// Example: if the event's current state gives this user no AddAttendee right, CanEdit,
        /// CanAddExpense and CanEditExpense are all false, whatever the attendee's own state
        /// allows.
        /// </summary>
        public static void LoadRights(AttendeeWithRightsDTO att, UserBO userBO, StateMachineBO machine)
        {
            bool CanAdd =
                 machine.HasRightForSectionActionState(SectionType.Events, ActionType.AddAttendee, new TypeVO(att.Event.StateId), new UserVO(att.Event.OwnerId), userBO.Values);

            att.CanEdit =
                 machine.HasRightForSectionActionState(SectionType.EventAttendee, ActionType.Edit, new TypeVO(att.StateId), new UserVO(att.OwnerId), userBO.Values) &&
                 CanAdd;

            att.CanAddExpense =
                 machine.HasRightForSectionActionState(SectionType.EventAttendee, ActionType.AddExpense, new TypeVO(att.StateId), new UserVO(att.OwnerId), userBO.Values) &&
                 CanAdd;

            att.CanEditExpense =
                 machine.HasRightForSectionActionState(SectionType.EventAttendee, ActionType.EditExpense, new TypeVO(att.StateId), new UserVO(att.OwnerId), userBO.Values) &&
                 CanAdd;
        }

        public static void Save(AttendeeWithRightsDTO pAttendee, UserVO pUser)
        {
            AttendeeDO.Instance.Save(CreateVOFromAttendeeWithRightsDTO(pAttendee), pUser);
        }

        #region IStateMachine Members

        /// <summary>
        /// Changes the caller's DTO to the target state and recomputes its rights, then rebuilds
        /// Values from it and saves. A target of any other type fails with the same message as a
        /// failed save.
        /// </summary>
        public StateShiftResult ChangeState(BaseDTO target,
           StateShiftVO shift,
           UserBO changeUser,
           StateMachineBO stateMachine)
        {

            if (!(target is AttendeeWithRightsDTO))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
            }

            AttendeeWithRightsDTO att = target as AttendeeWithRightsDTO;
            att.StateId = shift.StateTo.Id;
            att.StateName = AttendeeRequestStateSL.Instance.GetItemById(shift.StateTo.Id).TypeName;
            Values = CreateVOFromAttendeeWithRightsDTO(att);
            // Rights are read after StateId changes, so they reflect the target state; they stay
            // set on the DTO even if the save below fails.
            LoadRights(att, changeUser, stateMachine);
            if (this.Save(changeUser.Values))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
            }

            return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
        }

        /// <summary>
        /// Unlike the overload taking UserVO, this one recomputes the DTO's rights after storing
        /// it.
        /// </summary>
        public static void Save(AttendeeWithRightsDTO pAttendee, UserBO pUser, StateMachineBO stateMachine)
        {
            AttendeeDO.Instance.Save(CreateVOFromAttendeeWithRightsDTO(pAttendee), pUser.Values);

            LoadRights(pAttendee, pUser, stateMachine);
        }

        /// <summary>
        /// Acts on the already loaded Values and replaces only the request state, with an object
        /// that holds just the target Id.
        /// </summary>
        public StateShiftResult ChangeState(StateShiftVO shift, UserVO changeUser)
        {
            Values.RequestState = new AttendeeRequestStateVO(shift.StateTo.Id);
            if (this.Save(changeUser))
            {
                return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
            }

            return new StateShiftResult(StateShiftResult.ShiftResult.Failed, "Save failed");
        }

        /// <summary>
        /// No checks are made; every shift is reported valid.
        /// </summary>
        public StateShiftResult Validate()
        {
            return new StateShiftResult(StateShiftResult.ShiftResult.Ok, "");
        }

        #endregion
    }
}
