/*
 * Sync record linking a group to a role definition, with an optional role instance, optional
 * validity dates, a deletion flag and a version.
 */
namespace PRIVONOR.Auth.Contracts.Sync;

public sealed record SyncGroupRole(
    Guid Id,
    Guid GroupId,
    string DefinitionKey,
    Guid? RoleInstanceId,
    DateOnly? ValidFrom,
    DateOnly? ValidTo,
    bool IsDeleted,
    long Version);
