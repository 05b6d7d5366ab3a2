/*
 * References a user by Guid id, which is set by the constructor.
 */
using System;
using Dalnetix.Contract.Service.Contract.Validation;

namespace Dalnetix.Contract.Service.Validation
{
    public class UserVO : IUserVO
    {
        public Guid Id { get; set; }

        public UserVO(Guid id)
        {
            Id = id;
        }
    }
}
