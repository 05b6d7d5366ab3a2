using System;

namespace PRIVONOR.Auth.Contracts.Sync;

// Reprezentacja TenantUser w odpowiedzi synchronizacji zmian.
public sealed record SyncTenantUser(
    Guid Id,
    Guid UserId,
    string Login,
    string? DisplayName,
    string Email,
    string? Phone,
    bool IsActive,
    DateOnly? ValidFrom,
    DateOnly? ValidTo,
    bool IsDeleted,
    long Version);
