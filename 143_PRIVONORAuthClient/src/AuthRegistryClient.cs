using System.Net;
using System.Net.Http.Json;
using PRIVONOR.Auth.Contracts.Registry;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// Typed client for the Authority <c>AuthRegistry</c> API. Consuming backends use
/// this at startup to redeem their enrollment code for the environment's identity
/// — resolved server-side; the backend never carries it in its own configuration.
/// </summary>
public sealed class AuthRegistryClient : IAuthRegistryClient
{
    private readonly HttpClient http;

    public AuthRegistryClient(HttpClient http) => this.http = http;

    /// <summary>
    /// Redeem an enrollment code — anonymous. Returns the environment's identity,
    /// or <c>null</c> when the code is unknown to its Authority.
    /// </summary>
    public async Task<EnvironmentDiscoveryDto?> EnrollAsync(string enrollmentCode, CancellationToken ct = default)
    {
        // The code is escaped so that a slash or question mark in it stays inside the one path
        // segment and cannot reach another route.
        using var response = await http
            .GetAsync("api/registry/enroll/" + Uri.EscapeDataString(enrollmentCode), ct)
            .ConfigureAwait(false);

        // A 404 means an unknown code, so it maps to null before the generic error check would
        // turn it into an AuthApiException.
        if (response.StatusCode == HttpStatusCode.NotFound) return null;
        await AuthApiException.EnsureSuccessAsync(response, ct).ConfigureAwait(false);

        return await response.Content.ReadFromJsonAsync<EnvironmentDiscoveryDto>(ct).ConfigureAwait(false);
    }
}
