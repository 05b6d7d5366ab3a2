using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Seltevan.Common.Utils;
using Serilog;

namespace Dalnetix.Client.Win.Environments.Tunnel;

/// <summary>
/// Keeps the lease of each remote environment, with its private key, between runs: one file per
/// enrollment code under the application data folder, encrypted for the current Windows user.
/// </summary>
public static class TunnelLeaseStore
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(TunnelLeaseStore));

    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("Dalnetix.Client.Win.Environments.Tunnel");

    /// <summary>
    /// The folder of the lease files.
    /// </summary>
    public static string Folder => Path.Combine(PackageInfo.LocalDataRoot, "tunnel");

    /// <summary>
    /// The file of the code's lease; characters a file name cannot hold become "_".
    /// </summary>
    public static string FileOf(string enrollmentCode)
    {
        char[] invalid = Path.GetInvalidFileNameChars();
        string name = new(enrollmentCode.Trim().ToUpperInvariant().Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        return Path.Combine(Folder, name + ".lease");
    }

    /// <summary>
    /// The stored lease of the code; null when there is none or it cannot be read.
    /// </summary>
    public static TunnelLeaseState? Load(string enrollmentCode)
    {
        string file = FileOf(enrollmentCode);
        if (!File.Exists(file)) return null;
        try
        {
            byte[] data = ProtectedData.Unprotect(File.ReadAllBytes(file), Entropy, DataProtectionScope.CurrentUser);
            return JsonSerializer.Deserialize<TunnelLeaseState>(data);
        }
        catch (Exception e)
        {
            Log.Warning(e, "Unable to read the tunnel lease of {Code}", enrollmentCode);
            return null;
        }
    }

    public static void Save(string enrollmentCode, TunnelLeaseState state)
    {
        Directory.CreateDirectory(Folder);
        byte[] data = ProtectedData.Protect(JsonSerializer.SerializeToUtf8Bytes(state), Entropy, DataProtectionScope.CurrentUser);
        File.WriteAllBytes(FileOf(enrollmentCode), data);
    }

    /// <summary>
    /// Forgets the lease of the code; a missing one is no error.
    /// </summary>
    public static void Delete(string enrollmentCode)
    {
        try
        {
            File.Delete(FileOf(enrollmentCode));
        }
        catch (Exception e)
        {
            Log.Warning(e, "Unable to delete the tunnel lease of {Code}", enrollmentCode);
        }
    }
}
