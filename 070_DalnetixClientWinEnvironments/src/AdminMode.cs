using Seltevan.Common.Utils;
using Serilog;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace Dalnetix.Client.Win.Environments;

/// <summary>
/// The administrator mode of the environment list: it opens the logs and data folders and the SQL
/// Server check. It is switched on with the root password, whose hash the installation configures
/// ("admin-password-hash"); without one it cannot be switched on. The mode lasts for the run of the
/// application only.
/// </summary>
public static class AdminMode
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(AdminMode));

    public const string PasswordHashSetting = "admin-password-hash";

    private static bool _isActive;

    /// <summary>
    /// Raised when the mode is switched on or off.
    /// </summary>
    public static event EventHandler? Changed;

    public static bool IsActive => _isActive;

    /// <summary>
    /// Whether the mode can be switched on: only when the root password's hash is configured.
    /// </summary>
    public static bool IsAvailable => !string.IsNullOrWhiteSpace(PasswordHash);

    private static string? PasswordHash => ApplicationHelper.getAppConfigSetting(PasswordHashSetting, null);

    /// <summary>
    /// Switches the mode on when the password matches the configured hash; false otherwise.
    /// </summary>
    public static bool TryActivate(string? password)
    {
        if (!IsRootPassword(password))
        {
            Log.Information("Admin mode refused");
            return false;
        }

        SetActive(true);
        return true;
    }

    /// <summary>
    /// Whether the password is the root password; never when none is configured.
    /// </summary>
    public static bool IsRootPassword(string? password)
    {
        string? hash = PasswordHash;
        return !string.IsNullOrEmpty(password) && !string.IsNullOrWhiteSpace(hash)
            && PasswordHasher.VerifyHash(password, hash.Trim());
    }

    public static void Deactivate() => SetActive(false);

    private static void SetActive(bool active)
    {
        if (_isActive == active) return;
        _isActive = active;
        Log.Information("Admin mode {State}", active ? "on" : "off");
        Changed?.Invoke(null, EventArgs.Empty);
    }
}
