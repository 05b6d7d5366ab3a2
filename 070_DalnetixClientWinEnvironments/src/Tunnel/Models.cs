namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>What the server leased for this client.</summary>
public sealed record TunnelLeaseDto(
    Guid LeaseId,
    TunnelInterfaceDto Interface,
    TunnelPeerDto Peer,
    TunnelSqlDto Sql,
    DateTimeOffset ExpiresAt,
    DateTimeOffset RenewAfter);

public sealed record TunnelInterfaceDto(string Address);

/// <summary>
/// Endpoints keeps the server's order; StartAsync tries them in that order after the preferred one.
/// </summary>
public sealed record TunnelPeerDto(string PublicKey, IReadOnlyList<string> Endpoints, string AllowedIps, int PersistentKeepalive);

public sealed record TunnelSqlDto(string Server, int Port, string Database, string Login, string Password);

/// <summary>Everything a running tunnel needs to build its runtime DTO and registry environment.</summary>
public sealed class TunnelLeaseState
{
    /// <summary>
    /// Set before any tunnel starts; IsExpired and NeedsRenewal treat a null lease as expired and
    /// as not renewable.
    /// </summary>
    public TunnelLeaseDto Lease { get; set; } = null!;
    public string PrivateKey { get; set; } = null!;
    public string Login { get; set; } = null!;

    /// <summary>True when the lease is already (nearly) expired and cannot be kept alive.</summary>
    public bool IsExpired => Lease is null || Lease.ExpiresAt <= DateTimeOffset.UtcNow.AddMinutes(5);

    /// <summary>
    /// True once the server-given renewal time has passed; false with no lease, so callers check
    /// IsExpired separately.
    /// </summary>
    public bool NeedsRenewal => Lease is not null && Lease.RenewAfter <= DateTimeOffset.UtcNow;
}

/// <summary>The remote environment as stored in the client registry (<c>.../envs/&lt;CODE&gt;</c>).</summary>
public sealed class RemoteEnvironment
{
    /// <summary>Enrollment code used to log in; also the registry environment name.</summary>
    public string EnrollmentCode { get; set; } = null!;

    /// <summary>Account name as shown by the tenants list.</summary>
    public string? TenantName { get; set; }

    /// <summary>Host serving the mobile API.</summary>
    public string MobileApiUrl { get; set; } = null!;

    /// <summary>
    /// Optional, unlike DbName, which is set for every stored environment.
    /// </summary>
    public string? BundleId { get; set; }
    public string DbName { get; set; } = null!;

    /// <summary>Endpoint the tunnel settled on last time, tried first on reconnect.</summary>
    public string? LastEndpoint { get; set; }
}

/// <summary>Failure of a tunnel API call; its message, if any, is speakable as-is.</summary>
public sealed class TunnelApiException(string message, string? code = null, int status = 0) : Exception(message)
{
    /// <summary>
    /// Code and Status default to null and 0 when the failure carried neither.
    /// </summary>
    public string? Code { get; } = code;
    public int Status { get; } = status;
}
