/*
 * Maps a Guid key to the names of actions denied for it and caches the result per key in a
 * dictionary held in the enumeration cache. On a miss, when OOU is enabled in settings, it reads
 * the key's first dynamic value for the configured profile. It then takes the DeniedActions of the
 * first RejectedValues entry with an equal Value. Get, Set and Remove all run under one static
 * lock, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Serilog;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Spring.Util;

namespace Dalnetix.Common.Business.ET;

public class ContactDeniedActionsDataAdapter : IDictionaryDataAdapter<Guid, IList<string>>
{
    #region Public properties

    public virtual IMaintainDynamicValuesService DFService { get; set; }

    public IEnumerationTableCache Cache { get; set; }

    public virtual IDao<Dalnetix.Core.Domain.Object001> Object001Dao { get; set; }

    public ISettingsProvider<OOUSettings> OOUSettingsProvider { get; set; }

    #endregion

    #region Private members

    /// <summary>
    /// The type name serves as the cache entry name.
    /// </summary>
    private readonly string CacheName = typeof(ContactDeniedActionsDataAdapter).Name;

    protected Dictionary<Guid, IList<string>> GetCachedData()
    {
        var cached = this.Cache.Get<Dictionary<Guid, IList<string>>>(this.CacheName);
        if (cached == null)
        {
            cached = new Dictionary<Guid, IList<string>>();
            this.Cache.Add(cached, this.CacheName);
        }

        return cached;
    }

    protected IList<string> GetIm(Guid key)
    {
        lock (m_sync)
        {
            var cached = this.GetCachedData();
            IList<string> items = null;
            // TryGetValue treats a stored null as a hit, so a key that resolved to nothing is not
            // looked up again.
            if (!cached.TryGetValue(key, out items))
            {
                // When OOU is disabled, items stays null and that null is cached.
                if (this.OOUSettingsProvider.Settings.IsOOUEnabled)
                {
                    var value = this.DFService.GetValue(this.OOUSettingsProvider.Settings.ProfileId, key, null, null, null, true, true, false, false, false).FirstOrDefault();
                    if (value != null)
                    {
                        // The first rejected-value entry whose Value matches decides the result;
                        // with no match, null is cached.
                        var o001 = this.OOUSettingsProvider.Settings.RejectedValues.FirstOrDefault(x => x.Value == value.Value);
                        if (o001 != null)
                        {
                            items = o001.DeniedActions;
                        }
                    }
                }

                // A null is stored too, so later Get calls return it until Set or Remove changes
                // the entry.
                cached[key] = items;
            }

            return items;
        }
    }

    /// <summary>
    /// Like GetIm this writes under m_sync.
    /// </summary>
    protected void SetIm(Guid key, IList<string> data)
    {
        lock (m_sync)
        {
            var cached = this.GetCachedData();
            cached[key] = data;
        }
    }

    #endregion

    #region Implementation of IDictionaryDataAdapter

    /// <summary>
    /// cacheonly is not read; the result is false when the key had no entry.
    /// </summary>
    public bool Remove(Guid key, bool cacheonly = true)
    {
        lock (m_sync)
        {
            var cached = this.GetCachedData();
            return cached.Remove(key);
        }
    }

    #endregion

    #region Implementation of ICanBeCached<TKey,TValue>

    public IList<string> Get(Guid key)
    {
        return this.GetIm(key);
    }

    public bool Set(Guid key, IList<string> value, bool cacheonly = true)
    {
        AssertUtils.ArgumentNotNull(key, nameof(key));
        AssertUtils.ArgumentNotNull(value, nameof(value));
        this.SetIm(key, value);
        return true;
    }

    public Guid[] GetKeys()
    {
        throw new NotImplementedException();
    }

    public IList<string>[] GetValues()
    {
        throw new NotImplementedException();
    }

    #endregion

    /// <summary>
    /// Being static, this lock is shared by all instances, not only by those that share the
    /// dictionary.
    /// </summary>
    static object m_sync = new();
}
