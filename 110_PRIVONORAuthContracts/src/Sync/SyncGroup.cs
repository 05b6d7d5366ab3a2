using System;

namespace PRIVONOR.Auth.Contracts.Sync;

// Reprezentacja Group w odpowiedzi synchronizacji zmian.
public sealed record SyncGroup(
    Guid Id,
    string Name,
    string? Description,
    bool VisibleToClients,
    bool IsDeleted,
    long Version);
