namespace Dalnetix.Core;

/// <summary>
/// Process-wide access to the current security context. A host with its own notion of the
/// current user (the web host's HTTP context) sets Context at start-up; until then the thread's
/// principal is used.
/// </summary>
public static class SecurityPrincipalHelper
{
    public static ISecurityPrincipalContex Context { get; set; } = new ThreadPrincipalContext();
}
