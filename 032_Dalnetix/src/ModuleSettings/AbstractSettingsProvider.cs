namespace Dalnetix.ModuleSettings;

/// <summary>
/// TData must be a class so that a null from the cache or from ParseSettings can mark a miss;
/// TSettings is the raw form LoadSettings returns.
/// </summary>
public abstract class AbstractSettingsProvider<TData, TSettings> : ISettingsProvider<TData> where TData:class {

    public abstract TData ParseSettings(TSettings o);
    public abstract TSettings LoadSettings();

    /// <summary>
    /// Default settings object to fall back on.
    /// </summary>
    public TData DefaultSettings { get; set; }

    /// <summary>
    /// Key to use for the cache.
    /// </summary>
    public virtual string? SettingsKey { get; set; }

    /// <summary>
    /// Cache to use when loading and caching settings.
    /// </summary>
    public ISettingsCache Cache { get; set; }

    /// <summary>
    /// Can be set to manually override cachename if the naming scheme doesn't fit.
    /// </summary>
    protected string? CacheName { get; set; }

    /// <summary>
    /// Gets the settings for this provider, loading and caching them when needed.
    /// </summary>
    public virtual TData? Settings
    {
        get
        {
            // The cache is checked first; LoadSettings and ParseSettings run only when nothing is
            // stored under the cache name.
            var data = Cache.Get<TData>(GetCacheName());

            if (data is null)
            {
                var loaded = LoadSettings();

                // A null load skips parsing and falls back to DefaultSettings, which is then
                // cached under the same name.
                if(loaded is null) {
                    if(DefaultSettings is not null) {
                        data = DefaultSettings;
                        Cache.Add(data, GetCacheName());
                        return data;
                    }
                    try
                    {
                         return Activator.CreateInstance<TData>();
                    }
                    catch (MissingMemberException)
                    {
                        // Activator throws MissingMemberException when TData has no public
                        // parameterless constructor, and null is returned in that case.
                        return default;
                    }
                }

                data = ParseSettings(loaded);

                if(data is null) {
                if(DefaultSettings is not null) {
                        data = DefaultSettings;
                    } else {
                        try
                        {
                            data = Activator.CreateInstance<TData>();
                        }
                        catch (MissingMemberException)
                        {
                            return default;
                        }
                    }
                    

                }

                if (data is not null)
                {
                    Cache.Add(data, GetCacheName());
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Saves the provided settings as current settings.
    /// </summary>
    /// <param name="settings">Settings.</param>
    public virtual void SaveSettings(TData? settings)
    {
       throw new NotImplementedException();
    }

    /// <summary>
    /// Generates a cache name.
    /// </summary>
    /// <returns>Cache name.</returns>
    private string GetCacheName()
    {
        if (CacheName is null)
        {
            // With SettingsKey "Theme" the name is "Settings_Theme"; a null key gives just
            // "Settings_", so providers without a key share one entry.
            return "Settings_" + SettingsKey;
        }

        return CacheName;
    }

    /// <summary>
    /// Clears the cached settings for this instance.
    /// </summary>
    public void Clear()
    {
        // Only this provider's entry is removed, so the next Settings read loads again while other
        // entries in the shared cache stay.
        Cache.Remove(GetCacheName());
    }
}
