using System.Net.Http;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;

namespace PRIVONOR.Auth.Client;

/// <summary>
/// Desktop/CLI OIDC client. Wraps Duende.IdentityModel.OidcClient with the
/// Authority's discovery + sensible defaults (claims via ID token, no extra profile fetch).
/// Host apps drive login by calling <see cref="LoginAsync"/>; the browser is provided
/// via <see cref="IBrowser"/> (e.g. a WebView, or a system browser for CLI).
/// </summary>
public sealed class OidcLoginClient
{
    private readonly global::Duende.IdentityModel.OidcClient.OidcClient _client;
    private readonly string _authority;
    private readonly string _clientId;

    public OidcLoginClient(string authority, string clientId, string redirectUri,
        IBrowser browser, string scope = "openid profile email offline_access permissions",
        string? postLogoutRedirectUri = null)
    {
        _authority = authority;
        _clientId = clientId;
        // Pushed authorization is disabled, so tenant, env and hint parameters travel on the
        // front-channel authorize URL.
        _client = new global::Duende.IdentityModel.OidcClient.OidcClient(new OidcClientOptions
        {
            Authority = authority,
            ClientId = clientId,
            RedirectUri = redirectUri,
            PostLogoutRedirectUri = postLogoutRedirectUri,
            Scope = scope,
            Browser = browser,
            LoadProfile = false,
            DisablePushedAuthorization = true
        });
    }

    /// <summary>
    /// switchAccount comes after ct, so callers that pass ct positionally keep compiling.
    /// </summary>
    public Task<LoginResult> LoginAsync(string? tenant = null, string? env = null, string? loginHint = null,
        bool entra = false, bool impersonate = false, CancellationToken ct = default, bool switchAccount = false)
    {
        var acrValues = new List<string>();
        // Tenant and impersonate share one space-separated acr_values parameter; an empty tenant
        // still sends "tenant:".
        if (tenant is not null) acrValues.Add($"tenant:{tenant}");
        if (impersonate) acrValues.Add("impersonate");

        var extra = new Parameters();
        if (acrValues.Count > 0) extra.Add(OidcConstants.AuthorizeRequest.AcrValues, string.Join(' ', acrValues));
        if (env is not null) extra.Add("env", env);
        if (loginHint is not null) extra.Add("login_hint", loginHint);
        // This adds the non-standard idp_hint parameter with the value "entra".
        if (entra) extra.Add("idp_hint", "entra"); // Azure AD, scheme "entra"
        // prompt=select_account asks the server to offer account choice instead of reusing the
        // current session.
        if (switchAccount) extra.Add(OidcConstants.AuthorizeRequest.Prompt, OidcConstants.PromptModes.SelectAccount);

        return _client.LoginAsync(new LoginRequest { FrontChannelExtraParameters = extra }, ct);
    }

    public Task<RefreshTokenResult> RefreshAsync(string refreshToken, CancellationToken ct = default)
        => _client.RefreshTokenAsync(refreshToken, cancellationToken: ct);

    /// <summary>
    /// App sign-out: revokes the refresh token, then runs the front-channel logout.
    /// Callers clear their local token store themselves.
    /// </summary>
    public async Task<LogoutResult> LogoutAsync(string? idToken, string? refreshToken, CancellationToken ct = default)
    {
        // Revocation is attempted only when a refresh token exists; front-channel logout runs in
        // every case.
        if (!string.IsNullOrEmpty(refreshToken))
        {
            // This is a separate short-lived HttpClient; it bypasses the resilience pipeline
            // registered for the typed clients.
            using var http = new HttpClient();
            var disco = await http.GetDiscoveryDocumentAsync(_authority, ct).ConfigureAwait(false);
            // If discovery fails or advertises no revocation endpoint, revocation is skipped
            // without an error, and the revoke result is not checked either.
            if (!disco.IsError && disco.RevocationEndpoint is not null)
            {
                await http.RevokeTokenAsync(new TokenRevocationRequest
                {
                    Address = disco.RevocationEndpoint,
                    ClientId = _clientId,
                    Token = refreshToken!,
                    TokenTypeHint = "refresh_token"
                }, ct).ConfigureAwait(false);
            }
        }
        // The ID token hint may be null, in which case the server may ask the user to confirm
        // logout.
        return await _client.LogoutAsync(new LogoutRequest { IdTokenHint = idToken }, ct)
                            .ConfigureAwait(false);
    }
}
