using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetix.EnumerationTables;

/// <summary>
/// An abstract class that ensures that the enumeration tables have the same structure.
/// </summary>
/// <typeparam name="T">The object type of the enumeration.</typeparam>
public abstract class AbstractCollectionTable<T> : ICollection<T>
{
    private string _cacheName;
    protected ICollectionGroupAdapter<T> _data;

    public virtual string GetCacheName()
    {
        if (_cacheName == null)
        {
            // The name is built once per instance from the item type and the concrete table type,
            // so two table classes over the same item type never share a cache entry.
            _cacheName = "ET" + typeof(T).Name + GetType().Name;
        }
        return _cacheName;
    }

    /// <summary>
    /// Gets or sets the cache for the enumeration tables.
    /// </summary>
    public IEnumerationTableCache Cache { get; set; }

    /// <summary>
    /// The data adapter that retrieves the data for the table.
    /// </summary>
    public virtual ICollectionGroupAdapter<T> DataAdapter
    {
        get { return _data; }
        set
        {
            _data = value;
            // Setting the adapter always runs Initialize, so a subclass can rely on the adapter
            // being present inside Initialize.
            Initialize();
        }
    }

    /// <summary>
    /// Gets the enumeration value from the table.
    /// </summary>
    public virtual ICollection<T> Data
    {
        get
        {
            // A cache hit is returned as is; callers see the same list instance until the entry is
            // removed.
            var ret = Cache.Get<List<T>>(GetCacheName());
            if (ret != null)
            {
                return ret;
            }

            // On a miss the adapter's items are copied into a new list and stored; there is no
            // lock, so two threads missing together may each load and store a list.
            ret = new List<T>(_data.GetData());
            Cache.Add(ret, GetCacheName());
            return ret;
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Initializes the table.
    /// </summary>
    public abstract void Initialize();

    /// <summary>
    /// Looks up an enumeration in the enumeration table.
    /// The object returned can not be changed.
    /// </summary>
    /// <param name="enumerationMember">The enumeration used to find a match in the lookup table.</param>
    /// <returns>The enumeration value from the lookup table.</returns>
    public abstract T Lookup(T enumerationMember);

    /// <summary>
    /// Finds an item by the key.
    /// </summary>
    /// <param name="key">The key to the item.</param>
    /// <returns>The item that matched the key.</returns>
    public abstract T FindByKey(string key);

    /// <summary>
    /// Gets a enumration for the key value.
    /// An enumeration item can only be retrived once for read-only use.
    /// </summary>
    /// <param name="enumeration">
    ///     The enumration that is retrieved from the type.
    /// </param>
    /// <returns>The enumeration table.</returns>
    public virtual T this[T enumeration]
    {
        get
        {
            return this.Lookup(enumeration);
        }
    }

    /// <summary>
    /// Gets an enumeration based on the key value. (This item is read only.)
    /// </summary>
    /// <param name="pKey">The object key for the enumeration.</param>
    /// <returns>The matching enumeration object.</returns>
    public virtual T this[string pKey]
    {
        get
        {
            return this.FindByKey(pKey);
        }
    }

    /// <summary>
    /// Gets the enumerator for this table.
    /// </summary>
    /// <returns>
    /// Returns a dictionary enumerator.
    /// </returns>
    public virtual IEnumerator<T> GetEnumerator()
    {
        return Data.GetEnumerator();
    }

    /// <summary>
    /// Gets the enumerator for this table.
    /// </summary>
    /// <returns>
    /// Returns a dictionary enumerator.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return Data.GetEnumerator();
    }

    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    public void Add(T item)
    {
        _data.Add(item);
        // The cache entry is dropped after the adapter write so the next read of Data reloads and
        // includes the new item.
        Cache.Remove(GetCacheName());
    }

    public void Clear()
    {
        throw new NotImplementedException();
    }

    public bool Contains(T item)
    {
        return Data.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        throw new NotImplementedException();
    }

    public int Count { get { return Data.Count; } }

    public bool IsReadOnly { get { return false; } }

    public bool Remove(T item)
    {
        // The item is taken out of the cached list first, then the adapter's result is returned,
        // so the return value reflects only the adapter.
        Data.Remove(item);
        return _data.Remove(item);
    }
}
