/*
 * Reports the outcome of one authentication attempt: the user, several flags, the lock time,
 * messages, a hash and a result code. FilterContext.CreateResult fills it in.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Security.Service.Contract.DTO;
using System;

namespace Dalnetix.Security.Service.Contract.DTO
{
    public class AuthenticationResult
    {
        public UserDto User { get; set; }
        public bool IsAuthenticated { get; set; }
        public DateTime LockedUntil { get; set; }
        public bool IncorrectPwd { get; set; }

        public bool MustBeChanged { get; set; }
        public bool PwdWarning { get; set; }
        public IList<string> Messages { get; set; }
        /// <summary>
        /// True only for a non-null list with at least one entry; CreateResult leaves Messages null
        /// when it has none.
        /// </summary>
        public bool HasMessages { get { return Messages != null && Messages.Any(); } }

        public string Hash { get; set; }

        public AuthenticationResultCode ResultCode { get; set; }
    }
}
