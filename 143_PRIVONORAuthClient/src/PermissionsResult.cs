using PRIVONOR.Auth.Contracts.Permissions;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// Outcome of a <c>GET /connect/permissions</c> call. When the server returned 304
/// (the supplied ETag still matches), <see cref="NotModified"/> is <c>true</c> and
/// <see cref="Permissions"/> is <c>null</c> — the caller should keep its cached snapshot.
/// </summary>
public sealed record PermissionsResult(
    PermissionsResponse? Permissions,
    string? ETag,
    bool NotModified);
