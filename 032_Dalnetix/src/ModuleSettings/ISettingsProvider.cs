namespace Dalnetix.ModuleSettings;

public interface ISettingsProvider<T> where T:class {
    
    /// <summary>
    /// Null is possible when no settings, default or constructible instance is available.
    /// </summary>
    T? Settings { get; }

    /// <summary>
    /// Saves the provided settings as current settings.
    /// </summary>
    /// <param name="settings">Settings.</param>
    void SaveSettings(T? settings);

    /// <summary>
    /// Clears the cached settings for this instance.
    /// </summary>
    void Clear();
}
