using System.Collections.Generic;

namespace PRIVONOR.Auth.Contracts.Sync;

// Odpowiedź synchronizacji zmian.
//  - Next         -> kursor dla kolejnego wywołania,
//  - HasMore      -> true, jeżeli pozostały kolejne zmiany do pobrania.
public sealed record SyncChangesResponse(
    long Next,
    bool HasMore,
    IReadOnlyList<SyncTenantUser> TenantUsers,
    IReadOnlyList<SyncGroup> Groups,
    IReadOnlyList<SyncGroupMember> GroupMembers,
    IReadOnlyList<SyncRoleInstance> RoleInstances,
    IReadOnlyList<SyncGroupRole> GroupRoles);
