/*
 * Role grants for one subject within one tenant and environment; ValidUntil may be null.
 */
namespace PRIVONOR.Auth.Contracts.Permissions;

public sealed record PermissionsResponse(
    Guid Sub,
    string Tenant,
    string Env,
    Guid Tuid,
    IReadOnlyList<RoleGrant> Roles,
    DateTimeOffset? ValidUntil);

public sealed record RoleGrant(
    string Key,
    Guid DefinitionId,
    Guid? InstanceId,
    string Application);
