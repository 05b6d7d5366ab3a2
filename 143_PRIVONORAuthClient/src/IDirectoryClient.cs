using PRIVONOR.Auth.Contracts.Directory;

namespace PRIVONOR.Auth.Client;

/// <summary>Typed access to the Authority's read-only user directory.</summary>
public interface IDirectoryClient
{
    /// <summary>The users holding a role (optionally within one instance).</summary>
    Task<IReadOnlyList<DirectoryUser>> ListUsersForRoleAsync(
        string accessToken, string roleKey, Guid? instanceId = null, CancellationToken ct = default);
}
