/*
 * Immutable directory entry for a user; DisplayName and Email may be null.
 */
namespace PRIVONOR.Auth.Contracts.Directory;

public sealed record DirectoryUser(
    Guid Sub,
    Guid Tuid,
    string Login,
    string? DisplayName,
    string? Email);
