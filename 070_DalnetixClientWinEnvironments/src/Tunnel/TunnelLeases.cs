using Serilog;

namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>
/// Obtains tunnel leases: a new key pair each time, whose public half the server leases an address
/// and a gateway for; the lease is stored so the tunnel can come back up without signing in again.
/// </summary>
public static class TunnelLeases
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(TunnelLeases));

    /// <summary>
    /// Whether the user has to sign in for a new lease: there is none, or it is (nearly) expired.
    /// </summary>
    public static bool NeedsSignIn(TunnelLeaseState? state) => state is null || state.IsExpired;

    /// <summary>
    /// Leases a tunnel for the signed-in user and stores it under the environment's code.
    /// </summary>
    public static async Task<TunnelLeaseState> AcquireAsync(
        RemoteEnvironment environment, string mobileToken, string login, CancellationToken cancellationToken)
    {
        (string privateKey, string publicKey) = WireGuardNative.GenerateKeyPair();
        TunnelLeaseDto lease = await TunnelApi.LeaseAsync(environment, mobileToken, publicKey, cancellationToken)
            .ConfigureAwait(false);

        var state = new TunnelLeaseState { Lease = lease, PrivateKey = privateKey, Login = login };
        TunnelLeaseStore.Save(environment.EnrollmentCode, state);
        Log.Information("Tunnel lease {Lease} for {Code} until {Expires}", lease.LeaseId, environment.EnrollmentCode, lease.ExpiresAt);
        return state;
    }
}
