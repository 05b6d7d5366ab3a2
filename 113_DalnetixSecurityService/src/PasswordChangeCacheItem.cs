/*
 * Holds a last password-change time in UTC, or null when it is unset.
 */
using System;

namespace Dalnetix.Security.Service
{
    public class PasswordChangeCacheItem
    {
        public DateTime? LastPasswordChangedUtc { get; set; }
    }
}
