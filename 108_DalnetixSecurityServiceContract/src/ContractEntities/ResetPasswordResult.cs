/*
 * Describes one outcome of a password reset request, as yielded in the sequence from
 * ISecurityService.ResetPassword: the token, the user, a deny code and the time left before the
 * token expires.
 */
using Dalnetix.Security.Service.Contract.DTO;
using System;

namespace Dalnetix.Security.Service.Contract.ContractEntities
{
    public class ResetPasswordResult
    {
        public bool IsFailed { get; set; }
        public Guid Token { get; set; }
        public string UserName { get; set; }
        public Guid UserId { get; set; }
        public bool IsResetPending { get; set; }
        public AuthenticationResultCode DenyCode { get; set; }
        public TimeSpan TimeToTokenExpire { get; set; }

    }
}
