namespace Dalnetix.Cache.Service.Contract;

/// <summary>
/// Shared cache of the services (Dalnetix.Cache.Service.MemoryCache and its kinds implement it).
/// </summary>
public interface ICacheService {
    /// <summary>
    /// Adds or replaces the item under key, until the absolute expiration.
    /// </summary>
    void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class;

    /// <summary>
    /// The cached item under key; when there is none, the factory's result, which is cached.
    /// </summary>
    T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = default) where T : class;

    /// <summary>
    /// The item under key, or null when there is none or it is of another type.
    /// </summary>
    T Get<T>(string key) where T : class;

    /// <summary>
    /// Removes the item under key.
    /// </summary>
    void Remove(string key);

    /// <summary>
    /// Removes every item.
    /// </summary>
    void Clear();
}
