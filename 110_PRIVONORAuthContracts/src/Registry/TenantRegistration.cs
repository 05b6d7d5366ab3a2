/*
 * Immutable records for registering tenants and their environments by enrollment code, and for
 * reporting a tenant back with its environments, each adding an Id, status and optional
 * provisioning time.
 */
using System.Text.Json.Serialization;

namespace PRIVONOR.Auth.Contracts.Registry;

public sealed record TenantRegistration(
    string Code,
    string Name,
    string Country,
    string ContactEmail,
    string ContactFirstName,
    string ContactLastName
);

/// <summary>
/// AllowImpersonation is nullable here but a plain bool in EnvironmentInfo, so a registration may
/// leave it unspecified; FailoverEnrollmentCode can be omitted and defaults to null.
/// </summary>
public sealed record EnvironmentRegistration(
    string               EnrollmentCode,
    EnvironmentType      EnvironmentType,
    string               MobileApiUrl,
    string               AdminToolUrl,
    string               BundleId,
    IReadOnlyList<string> Hosts,
    bool?                AllowImpersonation,
    string?              FailoverEnrollmentCode = null
);

public sealed record TenantInfo(
    Guid Id,
    string Code,
    string Name,
    string Status,
    IReadOnlyList<EnvironmentInfo> Environments);

public sealed record EnvironmentInfo(
    Guid    Id,
    string  EnrollmentCode,
    EnvironmentType EnvironmentType,
    string  Status,
    string  MobileApiUrl,
    string  AdminToolUrl,
    string  BundleId,
    bool    AllowImpersonation,
    DateTimeOffset? ProvisionedAt,
    string? FailoverEnrollmentCode = null);
