namespace PRIVONOR.Auth.Client;

/// <summary>
/// Binds <see cref="Section"/> from the consuming app's configuration.
/// </summary>
public sealed class AuthClientOptions
{
    /// <summary>
    /// This is the configuration section name; renaming it silently unbinds every setting below.
    /// </summary>
    public const string Section = "PRIVONORAuth";

    /// <summary>The Authority base URI. Default <c>https://auth.identity.example/</c>.</summary>
    public string Authority { get; set; } = "https://auth.identity.example/";

    /// <summary>The OIDC client id registered in the Authority for this app.</summary>
    public string ClientId { get; set; } = "";

    /// <summary>Space-delimited scopes to request. Default <c>openid profile email offline_access permissions</c>.</summary>
    public string Scopes { get; set; } = "openid profile email offline_access permissions";

    /// <summary>How long the client treats a cached <c>/connect/permissions</c> snapshot as fresh. Default 15 minutes.</summary>
    public TimeSpan PermissionsCacheDuration { get; set; } = TimeSpan.FromMinutes(15);

    /// <summary>
    /// The audience to request and send; leave empty for the public clients.
    /// </summary>
    public string? Audience { get; set; }

    /// <summary>
    /// Optional resource tenant to request via the <c>tenant:&lt;slug&gt;</c>
    /// login-time acr_value. An authenticated user may have memberships in several
    /// resource tenants; this lets the backend pin the session to one.
    /// Empty string means "no resource tenant" (auth-only).
    /// </summary>
    public string? Tenant { get; set; }

    /// <summary>
    /// The OIDC client secret — needed by confidential server-side clients,
    /// never set for public clients.
    /// </summary>
    public string? ClientSecret { get; set; }

    /// <summary>Fully-resolved authority URI (always with trailing slash for relative-path resolution).</summary>
    public Uri AuthorityUri => new(Authority.EndsWith('/') ? Authority : Authority + "/");
}
