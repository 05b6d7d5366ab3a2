/*
 * Gives a per-user settings base whose parameterless Settings property forwards to the abstract
 * per-user methods with a null user id.
 */
namespace Dalnetix.UserSettings;

/// <summary>
/// Abstract implementation of settings provider with user-specific functionality
/// </summary>
public abstract class AbstractUserSettingsProvider<T,K> : IUserSettingsProvider<T,K> where K : struct
{
    public abstract T GetDefaultSettings(K? userid);
    public string? SettingsKey { get; set; }
    public Dalnetix.ModuleSettings.ISettingsCache? Cache { get; set; }

    /// <summary>
    /// K is constrained to a struct, so K? lets null stand for no specific user.
    /// </summary>
    public virtual T? Settings { 
        get {
            return GetSettings(null);
        }
        set {
            SetSettings(null, value);
        }
    }

    public abstract T? GetSettings(K? userid);

    public abstract void SetSettings(K? userid, T? settings);
}
