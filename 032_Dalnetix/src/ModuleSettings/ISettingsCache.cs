namespace Dalnetix.ModuleSettings;

/// <summary>
/// Provides caching functions for settings.
/// </summary>
public interface ISettingsCache {
     /// <summary>
    /// Gets the specified item from the cache.
    /// </summary>
    /// <param name="key">Key of the item to retrieve.</param>
    /// <returns>Returns the item, or null if the item is not found.</returns>
    T? Get<T>(string key) where T:class;

    /// <summary>
    /// Adds the specified item to the cache.
    /// </summary>
    /// <param name="value">Value to add.</param>
    /// <param name="key">Key of the item to add.</param>
    /// <param name="expiration">Absolute expiration check.</param>
    void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T:class;

    /// <summary>
    /// Removes the specified item from the cache.
    /// </summary>
    /// <param name="key">Key of the item to remove.</param>
    void Remove(string key);

    /// <summary>
    /// Clears the cache.
    /// </summary>
    void Clear();
}
