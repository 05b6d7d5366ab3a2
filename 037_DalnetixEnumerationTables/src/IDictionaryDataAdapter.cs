namespace Dalnetix.EnumerationTables;

/// <summary>
/// An interface used when the enumration table needs to get a dictionary from a database.
/// </summary>
/// <typeparam name="K">The type of key.</typeparam>
/// <typeparam name="T">The type of value of the table.</typeparam>
public interface IDictionaryDataAdapter<K, T>
{
    /// <summary>
    /// Gets the value of an item in the database.
    /// </summary>
    /// <param name="key">The key to the value to get.</param>
    /// <returns>A value from the database.</returns>
    T Get(K key);

    /// <summary>
    /// Sets a value of an item in the database.
    /// </summary>
    /// <param name="key">The key to the value to set.</param>
    /// <param name="value">The value of the item to set.</param>
    /// <param name="cacheonly">Specifies whether we should only store in the cache or also to the db.</param>
    /// <returns>True or false on successful completion.</returns>
    bool Set(K key, T value, bool cacheonly = true);

    /// <summary>
    /// Removes an item from the database.
    /// </summary>
    /// <param name="key">The key to the item to remove.</param>
    /// <param name="cacheonly">Specifies whether we should only store in the cache or also to the db.</param>
    /// <returns>True or false on successful completion.</returns>
    bool Remove(K key, bool cacheonly = true);
}
