using System.Net.Http.Headers;
using System.Net.Http.Json;
using PRIVONOR.Auth.Contracts.Directory;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// Typed client for the Authority's read-only user-directory endpoints. Needs an
/// access token with the <c>directory:read</c> scope.
/// </summary>
public sealed class DirectoryClient : IDirectoryClient
{
    private readonly HttpClient http;

    public DirectoryClient(HttpClient http) => this.http = http;

    /// <summary>
    /// The users holding a role (optionally within one instance), narrowed to the
    /// callee's visibility.
    /// </summary>
    public async Task<IReadOnlyList<DirectoryUser>> ListUsersForRoleAsync(
        string accessToken, string roleKey, Guid? instanceId = null, CancellationToken ct = default)
    {
        var query = new List<string>();
        // When roleKey is null the query still ends in "?" and may be empty; the server decides
        // what that means.
        if (roleKey is not null) query.Add("roleKey=" + Uri.EscapeDataString(roleKey));
        if (instanceId is { } id) query.Add("instanceId=" + id);

        using var request = new HttpRequestMessage(
            HttpMethod.Get, "api/directory/users?" + string.Join('&', query));
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        using var response = await http.SendAsync(request, ct).ConfigureAwait(false);
        await AuthApiException.EnsureSuccessAsync(response, ct).ConfigureAwait(false);

        // A JSON null body becomes an empty list, so callers never get null back.
        return await response.Content.ReadFromJsonAsync<List<DirectoryUser>>(ct).ConfigureAwait(false)
            ?? [];
    }
}
