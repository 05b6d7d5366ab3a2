/*
 * A user record built on the inherited id, with login, person link, contact data and dates; the
 * Guid constructor presets Id. BaseWebSessionlessIdentityStorage builds its cache key from Login.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Security.Service.Contract.DTO
{
    public class UserDto : ObjectWithIdDto
    {
        public UserDto() { }
        public UserDto(Guid guid) { this.Id = guid; }

        public Guid PersonId { get; set; }
        public string Login { get; set; }

        public string Name { get; set; }
        public string PersonalNo { get; set; }
        public string CardNumber { get; set; }

        public string Email { get; set; }
        public string Phone { get; set; }

        public string UserApp { get; set; }

        public DateTime? StartDate { get; set; }
        public DateTime? AddDate { get; set; }
    }
}
