using System.Collections.Generic;

namespace Dalnetix.EnumerationTables;

/// <summary>
/// A base class meant for using an an enumeration table for look up type operations.
/// </summary>
/// <typeparam name="K">The type of the key for the dictionary.</typeparam>
/// <typeparam name="T">The type of the object in the dictionary.</typeparam>
public abstract class AbstractDictionaryTable<K, T> where T : class
{
    /// <summary>
    /// The existing dictionary collection.
    /// </summary>
    protected static Dictionary<K, T> _datainstance = new Dictionary<K, T>();

    /// <summary>
    /// Local cache.
    /// </summary>
    protected IDictionaryDataAdapter<K, T> _data;

    /// <summary>
    /// Cache name.
    /// </summary>
    private string _cacheName;

    /// <summary>
    /// Gets or sets the data adapter to use.
    /// That is what is used to fill the cache.
    /// </summary>
    public virtual IDictionaryDataAdapter<K, T> DataAdapter
    {
        get { return this._data; }
        set { this._data = value; }
    }

    /// <summary>
    /// Gets the dictionary real data for the dictionary.
    /// </summary>
    protected virtual IDictionary<K, T> Data
    {
        get
        {
            if (this.UseCache)
            {
                // With caching on, the cache holds only items seen so far, not the whole table; a
                // miss stores an empty dictionary that later reads fill one key at a time.
                var ret = this.Cache.Get<Dictionary<K, T>>(this.GetCacheName());
                if (ret != null)
                {
                    return ret;
                }

                ret = new Dictionary<K, T>();
                this.Cache.Add(ret, this.GetCacheName());
                return ret;
            }

            // With caching off this static dictionary is used, and it is shared by every table
            // with the same K and T.
            return _datainstance;
        }
    }

    /// <summary>
    /// Gets the name for the cache file.
    /// </summary>
    /// <returns>A string cache name.</returns>
    public virtual string GetCacheName()
    {
        if (this._cacheName == null)
        {
            this._cacheName = "ET" + typeof(T).Name + this.GetType().Name;
        }
        return this._cacheName;
    }

    /// <summary>
    /// Gets or sets the cache for the enumeration tables.
    /// </summary>
    public IEnumerationTableCache Cache { get; set; }

    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="key">The key of the item.</param>
    /// <param name="value">The item value.</param>
    public void Add(K key, T value)
    {
        if (this.UseCache)
        {
            lock (this._writeLock)
            {
                // Dictionary.Add throws on a duplicate key, so adding a key that is already cached
                // fails before the adapter is written; a key cached only as a miss (null) is
                // replaced.
                if (this.Data.TryGetValue(key, out var cached) && cached == null)
                {
                    this.Data.Remove(key);
                }
                this.Data.Add(key, value);
            }
        }

        this.DataAdapter.Set(key, value);
    }

    /// <summary>
    /// Checks to see if the dictionary contains a specific value.
    /// </summary>
    /// <param name="key">The key of the item to check.</param>
    /// <returns>True or false if the key exists.</returns>
    public bool ContainsKey(K key)
    {
        // A key counts as present if it is cached or if the adapter returns a non-null value for
        // it.
        return this.Data.ContainsKey(key) || this.DataAdapter.Get(key) != null;
    }

    /// <summary>
    /// Removes an object.
    /// </summary>
    /// <param name="key">The key of the object to remove.</param>
    /// <returns>True or False if the key exists.</returns>
    public bool Remove(K key)
    {
        // The adapter removal runs first and always; with caching on, the result is whether the
        // key was in the cache rather than the adapter result.
        var b = this.DataAdapter.Remove(key);
        if (this.UseCache)
        {
            lock (this._writeLock)
            {
                return this.Data.Remove(key);
            }
        }
        return b;
    }

    /// <summary>
    /// Attempts to get the value from a key.
    /// </summary>
    /// <param name="key">The key to the object in the dictionary.</param>
    /// <param name="value">The value to set to the object.</param>
    /// <returns>True or false if the key exists.</returns>
    public bool TryGetValue(K key, out T value)
    {
        value = default(T);
        // The first check runs without the lock for the common hit case; the check is repeated
        // under the lock so that only one thread loads a given key.
        if (this.UseCache && this.Data.TryGetValue(key, out value))
        {
            return value != null;
        }

        lock (this._writeLock)
        {
            if (this.UseCache && this.Data.TryGetValue(key, out value))
            {
                return value != null;
            }

            value = this.DataAdapter.Get(key);
            if (this.UseCache)
            {
                // A null from the adapter is cached too, so a later lookup of a missing key
                // returns false from the cache without asking the adapter again.
                this.Data.Add(key, value);
            }
        }

        return value != null;
    }

    /// <summary>
    /// Gets or sets a value for a key.
    /// </summary>
    /// <param name="key">The key to the value.</param>
    /// <returns>The value attached to the key.</returns>
    public virtual T this[K key]
    {
        get
        {
            this.TryGetValue(key, out var t);
            return t;
        }
        set
        {
            if (this.UseCache)
            {
                // The indexer overwrites instead of adding, so unlike Add it does not throw on an
                // existing key.
                this.Data[key] = value;
            }
            this.DataAdapter.Set(key, value);
        }
    }

    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="item">The item to add.</param>
    public void Add(KeyValuePair<K, T> item)
    {
        if (this.UseCache)
        {
            if (this.Data.TryGetValue(item.Key, out var cached) && cached == null)
            {
                this.Data.Remove(item.Key);
            }
            this.Data.Add(item);
        }
        this.DataAdapter.Set(item.Key, item.Value);
    }

    /// <summary>
    /// Clears out the local dictionary cache.
    /// </summary>
    public void Clear()
    {
        // Only the cached entries are cleared; the adapter's data is left unchanged.
        if (this.UseCache)
        {
            this.Data.Clear();
        }
    }

    public virtual bool IsReadOnly => true;

    /// <summary>
    /// Removes the item from the collection.
    /// </summary>
    /// <param name="item">The item to remove.</param>
    /// <returns>True or false if the item exists in the collection.</returns>
    public bool Remove(KeyValuePair<K, T> item)
    {
        if (this.UseCache)
        {
            this.Data.Remove(item);
        }
        return this.DataAdapter.Remove(item.Key);
    }

    /// <summary>
    /// Gets or sets If the cache should be used.
    /// </summary>
    public bool UseCache { get; set; } = true;

    private readonly object _writeLock = new object();
}
