/*
 * Caches values in an IMemoryCache and records each key it adds, so Clear removes only those
 * entries and Remove can call OnItemRemoved for a recorded key. Entries expire at an absolute
 * time, by default a set number of minutes after Add. GetOrCreate checks, locks per key, then
 * checks again, so concurrent callers for one key run the factory once.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.Extensions.Caching.Memory;

namespace PRIVONOR.Core.Cache
{
    public class MemoryCache : ICache
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<MemoryCache>();

        private readonly int _interval;
        private readonly IMemoryCache _cache;
        private readonly ConcurrentDictionary<string, bool> _keys = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// interval is the default lifetime in minutes; with no cache passed in, a new private one
        /// is created.
        /// </summary>
        public MemoryCache(IMemoryCache mc = null, int interval = 60)
        {
            _interval = interval;
            _cache = mc ?? new Microsoft.Extensions.Caching.Memory.MemoryCache(new MemoryCacheOptions());
        }

        public virtual void Add<T>(T value, string key, DateTimeOffset? expiration = null)
            where T : class
        {
            // With no expiration and interval 60, the entry expires 60 minutes after the current
            // UTC time.
            expiration ??= DateTime.UtcNow.AddMinutes(_interval);
            _cache.Set(key, value, expiration.Value);
            this._keys.TryAdd(key, true);
        }

        public virtual void Remove(string key)
        {
            _cache.Remove(key);
            // OnItemRemoved fires only for keys recorded by Add.
            if (this._keys.TryRemove(key, out _))
            {
                this.OnItemRemoved(key);
            }
        }

        protected virtual void OnItemRemoved(string key)
        {
        }

        public void Clear()
        {
            foreach (var key in this._keys.Keys)
            {
                _cache.Remove(key);
                this._keys.TryRemove(key, out _);
            }
        }

        public virtual T Get<T>(string key) where T : class
        {
            return _cache.Get<T>(key);
        }

        public virtual T GetOrCreate<T>(string key, Func<T> factory, DateTimeOffset? expiration = null)
            where T : class
        {
            var entry = this.Get<T>(key);
            if (entry == null)
            {
                // Interning makes equal key strings one object, so callers with the same key share
                // a monitor: if two threads miss "a", the second waits, then the re-read finds the
                // first thread's value and skips the factory.
                var internedKey = string.Intern(key);
                Log.Warning("Waiting for monitor {Key}", key);
                Monitor.Enter(internedKey);
                Log.Warning("Entered monitor {Key}", key);
                try
                {
                    entry = this.Get<T>(key); // If somebody entered before 'Enter', get him
                    if (entry == null)
                    {
                        Log.Warning("Refreshing cache {Key}", key);
                        entry = factory();
                        this.Add(entry, key, expiration);
                    }
                }
                finally
                {
                    // Released even when the factory throws; in that case nothing is added.
                    Monitor.Exit(internedKey);
                }
            }

            return entry;
        }
    }
}
