/*
 * Immutable record describing a tenant environment: its names, enrollment code, service URLs,
 * bundle id, authority and string-keyed client ids.
 */
namespace PRIVONOR.Auth.Contracts.Registry;

/// <summary>
/// TunnelAvailable is false unless the caller passes it.
/// </summary>
public sealed record EnvironmentDiscoveryDto(
    string TenantCode,
    string TenantName,
    string EnrollmentCode,
    EnvironmentType EnvironmentType,
    string MobileApiUrl,
    string AdminToolUrl,
    string BundleId,
    string Authority,
    IReadOnlyDictionary<string, string> ClientIds,
    bool TunnelAvailable = false);
