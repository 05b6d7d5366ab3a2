using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using PRIVONOR.Auth.Client;
using PRIVONOR.Auth.Contracts;
using PRIVONOR.Auth.Contracts.Registry;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>
/// The calls a remote environment needs: the enrollment code redeemed at the Authority, the sign-in
/// at the environment's mobile API and the lease of a tunnel there.
/// </summary>
public static class TunnelApi
{
    private const string LogOnUrl = "Account/RemoteLogOnHash";

    private const string LeaseUrl = "Tunnel/Lease";

    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

    /// <summary>
    /// The Authority that redeems enrollment codes, the one Inception ID signs in at ("auth-url").
    /// </summary>
    public static Uri Authority =>
        new(ApplicationHelper.getAppConfigSetting("auth-url", "https://auth.signin.example/").TrimEnd('/') + "/");

    /// <summary>
    /// The environment of the enrollment code; null when the code is unknown.
    /// </summary>
    /// <exception cref="TunnelApiException">The environment offers no tunnel, or the Authority refused.</exception>
    public static async Task<EnvironmentDiscoveryDto?> FindEnvironmentAsync(string enrollmentCode, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(enrollmentCode)) return null;

        using var http = new HttpClient { BaseAddress = Authority, Timeout = Http.Timeout };
        EnvironmentDiscoveryDto? discovery;
        try
        {
            discovery = await new AuthRegistryClient(http).EnrollAsync(enrollmentCode.Trim(), cancellationToken)
                .ConfigureAwait(false);
        }
        catch (AuthApiException e)
        {
            throw new TunnelApiException(e.Message, e.Code, (int?)e.StatusCode ?? 0);
        }

        if (discovery is { TunnelAvailable: false })
            throw new TunnelApiException(discovery.TenantName ?? discovery.EnrollmentCode, AuthErrorCodes.TunnelNotAvailable);
        return discovery;
    }

    /// <summary>
    /// Signs in at the environment's mobile API; the bearer token, or null when the login or the
    /// password was refused.
    /// </summary>
    public static async Task<string?> SignInAsync(RemoteEnvironment environment, string login, string password, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(BaseOf(environment), LogOnUrl))
        {
            Content = JsonContent.Create(new { Login = login, PwdHash = PasswordHasher.ComputeHash(password) }),
        };
        request.Headers.Add("X-Requested-With", "XMLHttpRequest");
        request.Headers.Add("X-Auth-Mode", "bearer");

        using HttpResponseMessage response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false);
        if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden) return null;
        await EnsureSuccessAsync(response, cancellationToken).ConfigureAwait(false);

        // The answer is true for a valid login; the token comes in the Authorization header.
        bool? accepted = await response.Content.ReadFromJsonAsync<bool?>(cancellationToken).ConfigureAwait(false);
        string? header = response.Headers.TryGetValues("Authorization", out var values) ? values.FirstOrDefault() : null;
        if (accepted != true || header is null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            return null;
        string token = header["Bearer ".Length..].Trim();
        return token.Length == 0 ? null : token;
    }

    /// <summary>
    /// Leases a tunnel for the public key.
    /// </summary>
    /// <exception cref="TunnelApiException">The server refused the lease.</exception>
    public static async Task<TunnelLeaseDto> LeaseAsync(RemoteEnvironment environment, string mobileToken, string publicKey, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(BaseOf(environment), LeaseUrl))
        {
            Content = JsonContent.Create(new { PublicKey = publicKey }),
        };
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", mobileToken);
        request.Headers.Add("X-Auth-Mode", "bearer");

        using HttpResponseMessage response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false);
        await EnsureSuccessAsync(response, cancellationToken).ConfigureAwait(false);
        return await response.Content.ReadFromJsonAsync<TunnelLeaseDto>(cancellationToken).ConfigureAwait(false)
            ?? throw new TunnelApiException("The server answered no lease.", status: (int)response.StatusCode);
    }

    private static Uri BaseOf(RemoteEnvironment environment) =>
        new(environment.MobileApiUrl.TrimEnd('/') + "/");

    // A refusal carries its code and text as problem details; otherwise the status tells.
    private static async Task EnsureSuccessAsync(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        if (response.IsSuccessStatusCode) return;

        Problem? problem = null;
        if (response.Content.Headers.ContentType?.MediaType is "application/problem+json" or "application/json")
        {
            try
            {
                problem = await response.Content.ReadFromJsonAsync<Problem>(cancellationToken).ConfigureAwait(false);
            }
            catch (System.Text.Json.JsonException)
            {
            }
        }

        throw new TunnelApiException(
            problem?.Detail ?? problem?.Title ?? $"{(int)response.StatusCode} {response.ReasonPhrase}",
            problem?.Code, (int)response.StatusCode);
    }

    private sealed record Problem(
        [property: JsonPropertyName("title")] string? Title,
        [property: JsonPropertyName("detail")] string? Detail,
        [property: JsonPropertyName("code")] string? Code);
}
