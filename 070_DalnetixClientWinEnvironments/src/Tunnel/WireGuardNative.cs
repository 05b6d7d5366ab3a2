using System.Runtime.InteropServices;
using System.Text;

namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>
/// P/Invoke bindings of wgtunnel.dll, the embedded WireGuard device with a userspace TCP/IP stack.
///
/// Keys cross the boundary as base64 and every failing result code maps onto a readable
/// <see cref="TunnelException"/>.
/// </summary>
internal static class WireGuardNative
{
    private const string Dll = "wgtunnel.dll";

    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern int WgGenerateKeyPair(byte[] privateKey, byte[] publicKey);

    /// <summary>
    /// Config is JSON with the interface, the peer and the SQL target; the library listens on 127.0.0.1
    /// and writes the bound port into localPort. Negative on failure.
    /// </summary>
    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern int WgStart(byte[] configJson, out int localPort);

    /// <summary>Points the running tunnel at another endpoint, same IP and keypair.</summary>
    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern int WgSetEndpoint(byte[] endpoint);

    /// <summary>Unix time of the last completed handshake (0 if none yet) and the traffic counters.</summary>
    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern int WgStatus(out long lastHandshakeUnix, out long rxBytes, out long txBytes);

    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern void WgStop();

    [DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
    private static extern int WgLastError(byte[] buffer, int size);

    public static (string PrivateKey, string PublicKey) GenerateKeyPair()
    {
        // 45 bytes hold a 44-character base64 key of 32 bytes plus the terminating zero.
        var privateKey = new byte[45];
        var publicKey = new byte[45];
        Check(WgGenerateKeyPair(privateKey, publicKey), "generate a key pair");
        return (FromUtf8(privateKey), FromUtf8(publicKey));
    }

    public static int Start(string configJson)
    {
        Check(WgStart(ToUtf8(configJson), out var localPort), "start the tunnel");
        return localPort;
    }

    public static void SetEndpoint(string endpoint)
    {
        Check(WgSetEndpoint(ToUtf8(endpoint)), $"switch to {endpoint}");
    }

    public static (DateTimeOffset? LastHandshake, long Rx, long Tx) Status()
    {
        Check(WgStatus(out var handshake, out var rx, out var tx), "read the tunnel status");
        // Zero means no handshake yet and becomes null rather than the Unix epoch.
        return (handshake > 0 ? DateTimeOffset.FromUnixTimeSeconds(handshake) : null, rx, tx);
    }

    public static void Stop() => WgStop();

    private static void Check(int result, string action)
    {
        // Any non-negative result is success; negative results fetch the library's last error
        // text.
        if (result >= 0) return;
        var buffer = new byte[1024];
        var length = WgLastError(buffer, buffer.Length);
        // A length past the buffer is clamped to 1024 bytes; with no text the numeric result is
        // shown instead.
        var reason = length > 0 ? Encoding.UTF8.GetString(buffer, 0, Math.Min(length, buffer.Length)) : $"error {result}";
        throw new TunnelException($"Unable to {action}: {reason}");
    }

    /// <summary>
    /// The library reads zero-terminated strings, so a terminator is appended before encoding.
    /// </summary>
    private static byte[] ToUtf8(string value) => Encoding.UTF8.GetBytes(value + '\0');

    private static string FromUtf8(byte[] buffer)
    {
        // Reads up to the first zero byte, or the whole buffer when none is written.
        var end = Array.IndexOf(buffer, (byte)0);
        return Encoding.UTF8.GetString(buffer, 0, end < 0 ? buffer.Length : end);
    }
}

/// <summary>A library exception; its message, if any, is speakable as-is.</summary>
public sealed class TunnelException(string message, Exception? inner = null) : Exception(message, inner);
