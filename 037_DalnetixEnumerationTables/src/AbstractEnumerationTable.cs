using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Localization;

using Serilog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Dalnetix.EnumerationTables;

/// <summary>
/// An abstract class that ensures that the enumeration tables have the same structure.
/// </summary>
/// <typeparam name="TSelf">The enumeration type.</typeparam>
/// <typeparam name="TDto">The object type of the enumeration.</typeparam>
public abstract class AbstractEnumerationTable<TSelf, TDto> : IEnumerable<TDto>
    where TSelf : AbstractEnumerationTable<TSelf, TDto>
    where TDto : class
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(AbstractEnumerationTable<,>));
    
    private IEnumerationDataAdapter<TDto> _data;

    protected readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);

    protected AbstractEnumerationTable()
    {
        // The name combines the item type and the concrete table type, so each table subclass
        // keeps its own cache entry.
        CacheName = "ET" + typeof(TDto).Name + GetType().Name;
    }

    /// <summary>
    /// The data adapter that retrieves the data for the table.
    /// </summary>
    public virtual IEnumerationDataAdapter<TDto> DataAdapter
    {
        get
        {
            return _data;
        }

        set
        {
            _data = value;
            Initialize();
        }
    }

    /// <summary>
    /// Gets the enumeration value from the table.
    /// </summary>
    /// <value>
    /// The List of Values from the table.
    /// </value>
    public virtual IEnumerable<TDto> Data
    {
        get
        {
            // Localization runs on every enumeration, so the cached list keeps the untranslated
            // items and each read gets names for the current scope.
            return GetData().Select(Localize);
        }
    }

    protected virtual IList<TDto> GetData()
    {
        var data = this.Cache.Get<IList<TDto>>(CacheName);
        if (data != null)
        {
            return data;
        }

        // Waits at most 30 seconds for the lock; after a timeout it logs and carries on without
        // the lock, so a load may then happen in parallel.
        bool isLocked = _writeLock.Wait(TimeSpan.FromSeconds(WriteLockTimeoutInSecs));
        if (!isLocked)
        {
            Log.Warning("Couldn't get the lock in time for {CacheName}", CacheName);
        }
        try
        {
            // one potential defect is that every thread that got locked will 
            // then load it from the adapter, each adding their own to the dictionary,
            // because lock() might end up rotating between maybe a handful of threads 
            // for a while.
            // Making this double lock will solve this, hopefully with minimal locking.
            data = this.Cache.Get<IList<TDto>>(CacheName);
            // Checking again under the lock lets threads that waited behind a loader reuse its
            // result instead of loading again.
            if (data != null)
            {
                return data;
            }

            data = DataAdapter.GetData().ToList();
            Cache.Add(data, this.CacheName);
        }
        finally
        {
            // Release only when the wait succeeded, since releasing an unacquired SemaphoreSlim(1,
            // 1) throws SemaphoreFullException.
            if (isLocked)
            {
                _writeLock.Release();
            }
        }

        return data;
    }

    private const int WriteLockTimeoutInSecs = 30;

    protected TDto Localize(TDto item)
    {
        if (item == null)
        {
            return item;
        }

        // Items pass through unchanged when there is no factory, no current scope, the scope is
        // disabled, or the item is not an ILocalizableDto.
        var localizationScope = BaseLocalizationScopeFactory.Factory?.CurrentScope;
        if (localizationScope is { Enabled: true } && (item is ILocalizableDto dto))
        {
            // The translation is looked up by the item key, with the stored name passed along with
            // the scope culture.
            return (TDto)dto.WithLocalizedName(TranslationHelper.Provider.Translate(dto.Key, dto.Name, localizationScope.Culture));
        }
        return item;
    }

    protected string CacheName {get;set;}

    /// <summary>
    /// Gets or sets the cache for the enumeration tables.
    /// </summary>
    public IEnumerationTableCache Cache { get; set; }

    /// <summary>
    /// Gets a enumration for the key value.
    /// An enumeration item can only be retrived once for read-only use.
    /// </summary>
    /// <param name="enumeration">
    ///     The enumration that is retrieved from the type.
    /// </param>
    /// <returns>The enumeration table.</returns>
    public virtual TDto this[TDto enumeration]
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
    public virtual TDto this[string pKey]
    {
        get
        {
            return this.FindByKey(pKey);
        }
    }

    public virtual void Initialize()
    {

    }

    /// <summary>
    /// Looks up an enumeration in the enumeration table.
    /// The object returned can not be changed.
    /// </summary>
    /// <param name="member">The enumeration used to find a match in the lookup table.</param>
    /// <returns>The enumeration value from the lookup table.</returns>
    public abstract TDto Lookup(TDto member);

    protected abstract string GetLookupId(TDto member);

    protected abstract string GetMemberKey(TDto member);

    /// <summary>
    /// Gets the enumerator for this table.
    /// </summary>
    /// <returns>
    /// Returns a dictionary enumerator.
    /// </returns>
    public virtual IEnumerator<TDto> GetEnumerator()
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

    private static TSelf _tet = null;

    /// <summary>
    /// Gets the single instance of the enumeration table.
    /// </summary>
    public static TSelf ET
    {
        get
        {
            // EnsureInitialized may run the factory on several threads at once, but only one
            // result is stored and returned to every caller.
            LazyInitializer.EnsureInitialized(ref _tet, () =>
            {
                return Core.ServiceLocator.Locator.Get<TSelf>();
            });
            return _tet;
        }
    }

    /// <summary>
    /// Adds an item to the list.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    public void Add(TDto item)
    {
        if (DataAdapter is ICollectionGroupAdapter<TDto> collectionGroupAdapter)
        {
            collectionGroupAdapter.Add(item);
            // The entry is removed so the next read reloads from the adapter.
            Cache.Remove(CacheName);
        }
        else
        {
            // Without a collection group adapter the item goes only into the cached list.
            GetData().Add(item);
        }
    }

    /// <summary>
    /// Invalidates the cache and forces a reload of the items.
    /// </summary>
    public void Invalidate()
    {
        Cache.Remove(CacheName);
    }


    /// <summary>
    /// Finds an item by the key.
    /// </summary>
    /// <param name="key">The key to the item.</param>
    /// <returns>The item that matched the key.</returns>
    public abstract TDto FindByKey(string key);
}
