/*
 * Signals a failed password reset. Reason tells a pending reset from an expired token, and
 * TimeToExpire carries the remaining time; both are set after construction.
 */
using System;

namespace Dalnetix.Security.Service.Contract.Exception
{
    public class PasswordResetException : System.Exception
    {
        public PasswordResetException() { }

        public enum FailReason { 
          PasswordResetIsPending,
          PasswordResetTokenExpired
        }
        public PasswordResetException.FailReason Reason { get;set; }
        public TimeSpan TimeToExpire { get; set; }
    }
}
