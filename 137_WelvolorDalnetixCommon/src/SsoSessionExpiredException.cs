using System.Security.Authentication;

namespace Welvolor.Dalnetix.Common
{
    /// <summary>
    /// The single sign-on session is gone and its token can no longer be renewed; only a fresh
    /// login recovers, so callers do not retry.
    /// </summary>
    public class SsoSessionExpiredException : AuthenticationException
    {
        public SsoSessionExpiredException()
            : base("The single sign-on session has expired; log in again.")
        {
        }
    }
}
