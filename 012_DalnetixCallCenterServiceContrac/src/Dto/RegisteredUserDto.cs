/*
 * Minimal identity of a registered user: id, display name and login name.
 */
using System;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class RegisteredUserDto
    {
        public Guid Id { get; set; }

        public string UserName { get; set; }

        public string LoginName { get; set; }


    }
}
