/*
 * Sync record of a named role instance of a definition, with a deletion flag and a version.
 */
namespace PRIVONOR.Auth.Contracts.Sync;

public sealed record SyncRoleInstance(
    Guid Id,
    string DefinitionKey,
    string Name,
    string Description,
    bool IsDeleted,
    long Version);
