/*
 * Holds the role codes a caller needs; ERolesHandler is satisfied by any one of them.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;

namespace Dalnetix.AspNetCore.Attributes;

public class ERolesRequirements : IAuthorizationRequirement
{
    public ERolesRequirements(params string[] roles) => Roles = roles;

    public IEnumerable<string> Roles { get; }
}
