/*
 * Fetches the caller's permission snapshot with a bearer token and can send a prior ETag; a 304
 * comes back as a NotModified result with no body, while other failures throw AuthApiException.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using PRIVONOR.Auth.Contracts.Permissions;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// Typed client for the Authority <c>/connect/permissions</c> endpoint. Pass the previously
/// returned ETag as <paramref name="ifNoneMatch"/> to let the server short-circuit with 304.
/// </summary>
public sealed class PermissionsClient : IPermissionsClient
{
    private readonly HttpClient http;

    public PermissionsClient(HttpClient http) => this.http = http;

    public async Task<PermissionsResult> GetAsync(string accessToken, string? ifNoneMatch = null, CancellationToken ct = default)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, "connect/permissions");
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        // EntityTagHeaderValue.Parse needs a quoted tag such as "\"abc\"" and throws
        // FormatException for a bare abc.
        if (ifNoneMatch is not null) request.Headers.IfNoneMatch.Add(EntityTagHeaderValue.Parse(ifNoneMatch));

        using var response = await http.SendAsync(request, ct).ConfigureAwait(false);
        // ToString gives the quoted form, including any W/ prefix, so it can be passed back
        // unchanged as ifNoneMatch.
        var etag = response.Headers.ETag?.ToString();

        if (response.StatusCode == HttpStatusCode.NotModified)
            return new PermissionsResult(Permissions: null, ETag: etag ?? ifNoneMatch, NotModified: true);

        await AuthApiException.EnsureSuccessAsync(response, ct).ConfigureAwait(false);

        var permissions = await response.Content
            .ReadFromJsonAsync<PermissionsResponse>(ct).ConfigureAwait(false);
        return new PermissionsResult(permissions, etag, NotModified: false);
    }
}
