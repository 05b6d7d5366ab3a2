using System;

namespace PRIVONOR.Auth.Contracts.Sync;

// Reprezentacja GroupMember w odpowiedzi synchronizacji zmian.
public sealed record SyncGroupMember(
    Guid Id,
    Guid GroupId,
    Guid TenantUserId,
    bool IsDeleted,
    long Version);
