/*
 * Builds user DTOs from a User: a summary with the person's print name and first detail record, a
 * variant with the full person DTO, and a list with one entry per workplace.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Dto.Helper
{
    public static class UserExt
    {
        public static UserWithDetailDto CreateUserWithDetailDto(this User obj)
        {
            return new UserWithDetailDto()
            {
                Id = obj.Id,
                Login = obj.Login,
                Person = obj.Person != null ? obj.Person.CreateDto() : null,
                Email = obj.Email,
                PhoneNumber = obj.Phone
            };
        }

        public static UserDto CreateDto(this User obj)
        {
            // Without a person, Name is null and PersonId is Guid.Empty; StartDate and PersonalNo
            // come only from the first Details entry and stay null when Details is null or empty.
            return new UserDto
            {
                Id = obj.Id,
                Login = obj.Login,
                Email = obj.Email,
                Phone = obj.Phone,
                AddDate = obj.Adddate,
                Name = obj.Person == null ? null : obj.Person.PrintName,
                PersonId = obj.Person == null ? Guid.Empty : obj.Person.Id,
                StartDate = (obj.Details == null || !obj.Details.Any()) ? null : obj.Details[0].StartDate,
                PersonalNo = (obj.Details != null && obj.Details.Any()) ? obj.Details[0].PersonalNo : null
            };
        }

        public static List<UserWithDetailDto> CreateUsersWithDetailDto(this User obj)
        {
            List<UserWithDetailDto> res = new List<UserWithDetailDto>();
            // Each workplace gets its own DTO and person DTO, whose Address is replaced by that
            // workplace's address, so two workplaces give two entries that differ in address. A
            // null person or workplace list falls back to one plain entry, while an empty
            // workplace list returns an empty list.
            if (obj.Person != null && obj.Person.Workplaces != null)
            {
                foreach (var wp in obj.Person.Workplaces)
                {
                    UserWithDetailDto user = new UserWithDetailDto()
                    {
                        Id = obj.Id,
                        Login = obj.Login,
                        Person = obj.Person != null ? obj.Person.CreateDto() : null,
                        Email = obj.Email,
                        PhoneNumber = obj.Phone
                    };
                    user.Person.Address = wp.Address.CreateDto();
                    res.Add(user);
                }
            }
            else
            {
                res.Add(CreateUserWithDetailDto(obj));
            }
            return res;
        }
    }
}
