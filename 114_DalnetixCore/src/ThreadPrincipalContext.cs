using System.Security.Principal;
using System.Threading;

namespace Dalnetix.Core;

/// <summary>
/// Security context kept in Thread.CurrentPrincipal, which flows with the execution context.
/// </summary>
public class ThreadPrincipalContext : ISecurityPrincipalContex
{
    public IPrincipal CurrentPrincipal
    {
        get => Thread.CurrentPrincipal;
        set => Thread.CurrentPrincipal = value;
    }
}
