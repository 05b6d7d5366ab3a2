using PRIVONOR.Auth.Contracts.Registry;

namespace PRIVONOR.Auth.Client;

/// <summary>Typed access to the Authority's <c>AuthRegistry</c> API.</summary>
public interface IAuthRegistryClient
{
    /// <summary>Redeem an enrollment code (anonymous).</summary>
    Task<EnvironmentDiscoveryDto?> EnrollAsync(string enrollmentCode, CancellationToken ct = default);
}
