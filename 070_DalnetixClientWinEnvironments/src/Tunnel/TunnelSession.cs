/*
 * Runs one WireGuard tunnel through the static native wrapper and keeps it alive. StartAsync puts
 * the preferred endpoint first, starts the device on the first endpoint, and tries each endpoint
 * in turn until a handshake appears within HandshakeTimeout. If none answers, it stops the device
 * and throws TunnelBlockedException. The session it returns owns the running device. A 30-second
 * timer checks how old the last handshake is, raises ConnectionLost or ConnectionRestored only
 * when health changes, and moves to the next endpoint while the tunnel is unhealthy. Dispose stops
 * both the timer and the device.
 */
using System.Text.Json;
using Serilog;

namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>
/// A live tunnel: the embedded WireGuard device, the loopback forward for SQL Server, and a watchdog.
/// </summary>
public sealed class TunnelSession : IDisposable
{
    /// <summary>How long a new handshake may take.</summary>
    public static TimeSpan HandshakeTimeout { get; set; } = TimeSpan.FromSeconds(5);

    private static readonly ILogger Log = Serilog.Log.ForContext<TunnelSession>();
    /// <summary>
    /// A last handshake older than this counts as a dead tunnel.
    /// </summary>
    private static readonly TimeSpan StaleHandshake = TimeSpan.FromMinutes(3);

    private readonly IReadOnlyList<string> _endpoints;
    private readonly Timer _watchdog;
    /// <summary>
    /// Holds 0 or 1. Dispose sets it with Interlocked.Exchange so teardown runs once, and Watch
    /// reads it to skip ticks that arrive after disposal.
    /// </summary>
    private int _disposed;
    /// <summary>
    /// Records whether ConnectionLost was already raised, so each event fires only on a transition
    /// and not on every tick.
    /// </summary>
    private bool _lost;

    private TunnelSession(int localPort, string endpoint, IReadOnlyList<string> endpoints)
    {
        LocalPort = localPort;
        Endpoint = endpoint;
        _endpoints = endpoints;
        // The first check runs after 30 seconds and then every 30 seconds, on a thread-pool
        // thread.
        _watchdog = new Timer(_ => Watch(), null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
    }

    public int LocalPort { get; }

    /// <summary>The endpoint the tunnel is currently connected over.</summary>
    public string Endpoint { get; private set; }

    /// <summary>
    /// A comma separates the port in SQL Server host names, so clients connect to the local
    /// forward.
    /// </summary>
    public string SqlServer => $"127.0.0.1,{LocalPort}";

    /// <summary>Raised once when traffic stops flowing.</summary>
    public event EventHandler? ConnectionLost;

    /// <summary>Raised when a lost tunnel starts working again.</summary>
    public event EventHandler? ConnectionRestored;

    /// <exception cref="TunnelBlockedException">Raised when no endpoint ever handshakes.</exception>
    public static async Task<TunnelSession> StartAsync(TunnelLeaseState state, string? preferredEndpoint, CancellationToken cancellationToken)
    {
        var lease = state.Lease;
        // The preferred endpoint goes first; the rest stay in the order the server named them.
        var endpoints = lease.Peer.Endpoints.OrderBy(e => string.Equals(e, preferredEndpoint, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ToList();
        // Fails before the native device is touched.
        if (endpoints.Count == 0)
            throw new TunnelException("The lease names no gateway endpoint.");

        var target = $"{lease.Sql.Server}:{lease.Sql.Port}";
        var json = JsonSerializer.Serialize(new
        {
            private_key = state.PrivateKey,
            address = lease.Interface.Address,
            peer = new
            {
                public_key = lease.Peer.PublicKey,
                endpoint = endpoints[0],
                allowed_ips = lease.Peer.AllowedIps,
                persistent_keepalive = lease.Peer.PersistentKeepalive,
            },
            target,
        });

        // Stops any device that is already running, because the native layer is process-wide.
        WireGuardNative.Stop();
        var port = WireGuardNative.Start(json);
        try
        {
            foreach (var endpoint in endpoints)
            {
                // The first endpoint is already in the start config, so only later ones need a
                // switch.
                if (endpoint != endpoints[0]) WireGuardNative.SetEndpoint(endpoint);
                Log.Information("Tunnel handshake with {Endpoint}", endpoint);
                // Status reports whole Unix seconds, so a fresh handshake can read up to one
                // second early. The one-second slack still counts it, while older handshakes are
                // ignored.
                if (await WaitForHandshakeAsync(DateTimeOffset.UtcNow.AddSeconds(-1), cancellationToken).ConfigureAwait(false))
                {
                    Log.Information("Tunnel up over {Endpoint}, SQL at 127.0.0.1,{Port} -> {Target}", endpoint, port, target);
                    return new TunnelSession(port, endpoint, endpoints);
                }
                Log.Warning("No handshake over {Endpoint} within {Timeout}", endpoint, HandshakeTimeout);
            }
        }
        catch
        {
            // On a native error or cancellation, no session will own the device, so it is stopped
            // here before rethrowing.
            WireGuardNative.Stop();
            throw;
        }

        WireGuardNative.Stop();
        throw new TunnelBlockedException(endpoints);
    }

    private static async Task<bool> WaitForHandshakeAsync(DateTimeOffset since, CancellationToken cancellationToken)
    {
        // Polls every 200 ms, which is about 25 checks with the default five seconds.
        var deadline = DateTime.UtcNow + HandshakeTimeout;
        while (DateTime.UtcNow < deadline)
        {
            var (handshake, _, _) = WireGuardNative.Status();
            if (handshake >= since) return true;
            await Task.Delay(200, cancellationToken).ConfigureAwait(false);
        }
        return false;
    }

    private void Watch()
    {
        if (Volatile.Read(ref _disposed) != 0) return;
        try
        {
            var (handshake, _, _) = WireGuardNative.Status();
            // A missing handshake (null) counts as unhealthy.
            var healthy = handshake.HasValue && DateTimeOffset.UtcNow - handshake.Value <= StaleHandshake;
            if (healthy)
            {
                if (_lost)
                {
                    _lost = false;
                    Log.Information("Tunnel over {Endpoint} works again", Endpoint);
                    ConnectionRestored?.Invoke(this, EventArgs.Empty);
                }
                return;
            }

            if (!_lost)
            {
                _lost = true;
                Log.Warning("Tunnel over {Endpoint}: last handshake {Handshake}", Endpoint, handshake);
                ConnectionLost?.Invoke(this, EventArgs.Empty);
            }

            // Switch to the next endpoint in the list.
            var index = _endpoints.ToList().IndexOf(Endpoint);
            // The index wraps around. With three endpoints and the current one at index 2, the
            // next is index 0. With a single endpoint, next equals the current one and nothing
            // switches.
            var next = _endpoints[(index + 1) % _endpoints.Count];
            if (next != Endpoint)
            {
                WireGuardNative.SetEndpoint(next);
                Endpoint = next;
            }
        }
        catch (Exception exception)
        {
            // Logs the failure and does not rethrow, so an error inside the timer callback cannot
            // bring down the process.
            Log.Warning(exception, "Tunnel watchdog failed");
        }
    }

    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) != 0) return;
        _watchdog.Dispose();
        WireGuardNative.Stop();
        Log.Information("Tunnel stopped");
    }
}

public sealed class TunnelBlockedException(IReadOnlyList<string> endpoints)
    : Exception("Nothing answered: " + string.Join(", ", endpoints))
{
    /// <summary>
    /// Lists every endpoint that was tried, in the order tried.
    /// </summary>
    public IReadOnlyList<string> Endpoints { get; } = endpoints;
}
