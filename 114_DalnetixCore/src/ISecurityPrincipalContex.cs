/*
 * Contract exposing a readable and writable IPrincipal as the current principal.
 */
using System.Security.Principal;

namespace Dalnetix.Core;

public interface ISecurityPrincipalContex
{
    IPrincipal CurrentPrincipal { get; set; }
}
