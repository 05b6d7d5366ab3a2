/*
 * Builds the profile values a logged-in user may see for an event or an event attendee as DTOs,
 * and saves one DTO back. List maps the viewed object to a profile group type and to its owner,
 * fetches the logged user's rights for that owner's groups, then for each right loads every item
 * and value of the right's group scoped to the event or attendee. Each value becomes a DTO
 * carrying the right's write flag and group name. SaveValue rebuilds a value object from a DTO and
 * saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.EventManagement;
using dalnetix.Transport.Shared;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
	public static class UserProfilesBO
	{
		public static List<UserProfileValueDTO> List(IValueObject viewedObject, UserBO loggedUser)
		{
			UserProfileGroupTypeVO.GroupTypeEnum type;
			UserVO viewedUser;
			// Only EventVO and AttendeeVO are handled; any other type throws, and a null
			// viewedObject fails with a NullReferenceException while the message is built.
			if (viewedObject is EventVO)
			{
				type = UserProfileGroupTypeVO.GroupTypeEnum.EventManagement;
				viewedUser = ((EventVO)viewedObject).Owner;
			}
			else if (viewedObject is AttendeeVO)
			{
				type = UserProfileGroupTypeVO.GroupTypeEnum.EventAttendee;
				viewedUser = ((AttendeeVO)viewedObject).Owner;
			}
			else
			{
				throw new NotImplementedException($"Unknown source object type: '{viewedObject.GetType()}'");
			}

			var rightsForUserWithUPG = UserProfileRightBO.ListForOwnerAndUserWithUPGroups(loggedUser, viewedUser, type);
			var result = new List<UserProfileValueDTO>();
			foreach (var right in rightsForUserWithUPG)
			{
				List<UserProfileValueVO> valuesForGroup;
				if (viewedObject is EventVO)
				{
					valuesForGroup = UserProfileGroupBO.GetAllItemsAndValuesForGroup(right.UPGroup, eventId: viewedObject.Id);
					// The loaded values are stamped with the event id so CreateDTO copies it into
					// each DTO.
					valuesForGroup.ForEach(vo => vo.EventId = viewedObject.Id);
				}
				else if (viewedObject is AttendeeVO)
				{
					valuesForGroup = UserProfileGroupBO.GetAllItemsAndValuesForGroup(right.UPGroup, eventAttendeeId: viewedObject.Id);
					valuesForGroup.ForEach(vo => vo.EventAttendeeId = viewedObject.Id);
				}
				else
				{
					throw new NotImplementedException($"Unknown source object type: '{viewedObject.GetType()}'");
				}

				result.AddRange(valuesForGroup.Select(vo => CreateDTO(vo, right)));
			}

			return result;
		}

		private static UserProfileValueDTO CreateDTO(UserProfileValueVO value, UserProfileRightVO right)
		{
			return new UserProfileValueDTO
			{
				ValueId = value.Id,
				Value = value.Value,
				CanWrite = right.Right_write,
				ShowHistory = value.UPItem.ShowHistory,
				ShowNote = value.UPItem.ShowNote,
				OwnerId = value.Owner?.Id,
				ProfileId = value.UPItem.Id,
				ProfileName = value.UPItem.Name,
				ProfileDescription = value.UPItem.Description,
				ProfileTypeKey = value.UPItem.Type.TypeKey,
				EventAttendeeId = value.EventAttendeeId,
				EventId = value.EventId,
				GroupName = right.UPGroup.Name,
				DefaultValue = value.UPItem.DefaultValue,
				Note = value.Note
			};
		}

		public static void SaveValue(UserProfileValueDTO dto, UserVO changeUser)
		{
			// Only ids, value, note and the event or attendee link are copied back; CanWrite and
			// the display fields of the DTO are not used.
			var value = new UserProfileValueVO(dto.ValueId)
			{
				UPItem = new UserProfileItemVO(dto.ProfileId),
				Owner = dto.OwnerId.HasValue ? new UserVO(dto.OwnerId.Value) : null,
				Value = dto.Value,
				EventId = dto.EventId,
				EventAttendeeId = dto.EventAttendeeId,
				Note = dto.Note
			};
			UserProfileValueBO.Save(value, changeUser);
		}
	}
}
