/*
 * Grants the requirement when the current user holds any required role code. The security service
 * is resolved once at construction; a missing user or UnauthorizedAccessException fails the
 * context, otherwise codes returned by HasRoles are matched against the required list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Microsoft.AspNetCore.Authorization;
using Serilog;

namespace Dalnetix.AspNetCore.Attributes;

public class ERolesHandler : AuthorizationHandler<ERolesRequirements>
{
    private static readonly ILogger Log = Serilog.Log.ForContext<ERolesHandler>();
    private readonly ISecurityService _securityService;

    public ERolesHandler() => _securityService = ServiceLocator.Locator.Get<ISecurityService>("SecurityService");

    protected override  Task HandleRequirementAsync(AuthorizationHandlerContext context, ERolesRequirements requirement)
    {
        // Skips the check once another handler has failed the context.
        if (context.HasFailed) return Task.CompletedTask;
        IList<Security.Service.Contract.DTO.RoleDto> roles;
        try
        {
            if (_securityService.CurrentUser == null)
            {
                context.Fail();
                return Task.CompletedTask;
            }
        }
        catch (UnauthorizedAccessException ex)
        {
            Log.Warning(ex,"UnauthorizedAccess");
            context.Fail();
            return Task.CompletedTask;
        }

        roles = _securityService.HasRoles(requirement.Roles);
        // Leaves the requirement unmet without failing it, so other handlers may still satisfy it.
        if (roles == null || !roles.Any()) return Task.CompletedTask;


        // The match ignores case, so a required "Admin" matches a returned code "admin", and one
        // match is enough.
        foreach (var role in roles.Select(x=>x.Code))
        if (requirement.Roles.Any(x => x.Equals(role, StringComparison.InvariantCultureIgnoreCase)))
        {
            context.Succeed(requirement);
            break;
        }



        return Task.CompletedTask;

    }
}
