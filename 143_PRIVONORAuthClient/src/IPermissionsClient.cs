namespace PRIVONOR.Auth.Client;

/// <summary>Typed access to the Authority's <c>/connect/permissions</c> endpoint.</summary>
public interface IPermissionsClient
{
    /// <summary>Fetch the caller's permission snapshot, short-circuiting with ETag.</summary>
    Task<PermissionsResult> GetAsync(string accessToken, string? ifNoneMatch = null, CancellationToken ct = default);
}
