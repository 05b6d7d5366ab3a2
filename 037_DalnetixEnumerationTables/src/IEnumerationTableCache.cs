using System;

namespace Dalnetix.EnumerationTables;

/// <summary>
/// A named object store shared by the tables; each table keeps its data under its own cache name.
/// </summary>
public interface IEnumerationTableCache
{
    /// <summary>
    /// Gets an object from the cache with a specific name.
    /// If the item does not exist then it returns null.
    /// </summary>
    /// <typeparam name="T">The type of object to retrieve.</typeparam>
    /// <param name="key">The object name.</param>
    /// <returns>An object stored in cache.</returns>
    T Get<T>(string key) where T : class;

    /// <summary>
    /// Sets an object in the cache with a specific name.
    /// If the item exists already then it gets over written.
    /// </summary>
    /// <typeparam name="T">The type of object to store in the cache.</typeparam>
    /// <param name="value">The object to store in the cache.</param>
    /// <param name="key">The name to give the item in the cache.</param>
    /// <param name="expiration">The expriation date of the item, if an item has no expriation date then it remains there until cleared.</param>
    void Add<T>(T value, string key, DateTimeOffset? expiration = null)
        where T : class;

    /// <summary>
    /// Removes an item from the cache.
    /// </summary>
    /// <param name="key">The name of the item to remove.</param>
    void Remove(string key);

    /// <summary>
    /// Clears the cache of all objects in it.
    /// </summary>
    void Clear();
}
